/*
 * Plays two clips back to back through SoundTrack and raises OnAudioEnds after the second one
 * finishes. PlayAudio starts the first clip and chains the second from its destroy_action
 * callback. IsPlay gates that chain, so clearing it through DestroyAudio or StopAudio keeps the
 * second clip from starting.
 */
using UnityEngine;

namespace Assets.Scripts.Audio
{
    public class TwoAudioClipsController
    {
        public AudioClip Audio1;
        public AudioClip Audio2;
        private SoundTrack currentSoundTrack;
        public bool IsPlay;

        public event OnAudioEndsContainer OnAudioEnds;

        public void Init(AudioClip audio1, AudioClip audio2)
        {
            this.Audio1 = audio1;
            this.Audio2 = audio2;
        }

        public void PlayAudio()
        {
            // Nothing plays unless both clips were set through Init.
            if (this.Audio1 == null || Audio2 == null)
            {
                return;
            }

            this.IsPlay = true;

            currentSoundTrack = SoundTrack.PlaySound(Audio1, 1f, 1f, 0, 0);
            currentSoundTrack.destroy_action += OnAudio1Complete;
        }

        public void DestroyAudio()
        {
            this.IsPlay = false;

            if (currentSoundTrack != null && currentSoundTrack.AudioSrc != null && currentSoundTrack.AudioSrc.isPlaying)
            {
                currentSoundTrack.AudioSrc.Stop();
            }
            else
            {
                return;
            }

            currentSoundTrack = null;
        }

        public void StopAudio()
        {
            DestroyAudio();
            OnAudioEnds();
        }

        public delegate void OnAudioEndsContainer();

        private void OnAudio1Complete(SoundTrack track, bool atEndOfSound, float time_offset)
        {
            // Runs when the first track is destroyed; if playback was stopped in between, the
            // second clip is skipped and OnAudioEnds is not raised from here.
            if (!this.IsPlay) return;

            currentSoundTrack = SoundTrack.PlaySound(Audio2, 1f, 1f, 0, 0);
            this.currentSoundTrack.destroy_action += OnAudio2Complete;
        }

        private void OnAudio2Complete(SoundTrack track, bool atEndOfSound, float time_offset)
        {
            this.IsPlay = false;
            this.currentSoundTrack = null;

            OnAudioEnds();
        }
    }
}
