/*
 * Unity component that plays a spoken verdict for the current SignCheckResult and swaps the play
 * and stop buttons to match. The clip is chosen from the app language and the result, with one
 * Russian and one English clip for Original, Imitation and TryAgain. Stopping happens either by a
 * button or when the playing SoundTrack is destroyed, and both paths show the play button again.
 * AutoPlayAudio starts playback only when audio mode is enabled in the settings.
 */
using Assets.Resources;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using Assets.SignCheck;
using UnityEngine;

namespace Assets.SignCheck
{
    public class BnkSignCheckAudioResultController : MonoBehaviour
    {
        public GameObject PlayAudioButton;
        public GameObject StopAudioButton;

        public SignCheckResult SignCheckResult;
        public AudioClip PositiveRus;
        public AudioClip NegativeRus;
        public AudioClip TryAgainRus;

        public AudioClip PositiveEng;
        public AudioClip NegativeEng;
        public AudioClip TryAgainEng;

        private AudioClip currentAudio;
        private SoundTrack currentSoundTrack;

        public void OnPlayAudioClick()
        {
            // NULL means there is no verdict yet, so nothing plays and the buttons stay as they
            // are.
            if (SignCheckResult == SignCheckResult.NULL)
            {
                return;
            }

            UpdateAudioClip();
            // A language or result outside the listed cases yields no clip, and then nothing is
            // played.
            if (currentAudio == null)
            {
                return;
            }

            currentSoundTrack = SoundTrack.PlaySound(currentAudio, 1f, 1f, 0, 0);
            // When the track is destroyed, for example at the end of the sound, the handler
            // restores the buttons as a stop click would.
            currentSoundTrack.destroy_action += OnSoundDestroy;
            PlayAudioButton.gameObject.SetActive(false);
            StopAudioButton.gameObject.SetActive(true);
        }

        private void OnSoundDestroy(SoundTrack track, bool atEndOfSound, float time_offset)
        {
            OnStopAudioClick();
        }

        private void UpdateAudioClip()
        {
            currentAudio = GetCurrentAudioClip();
        }

        /// <summary>
        /// Any language or result not listed falls through to null.
        /// </summary>
        private AudioClip GetCurrentAudioClip()
        {
            var currentLanguage = AppResources.GetCurrentLanguage();
            switch (currentLanguage)
            {
                case Language.Rus:
                    switch (SignCheckResult)
                    {
                        case SignCheckResult.Original:
                            return PositiveRus;
                        case SignCheckResult.Imitation:
                            return NegativeRus;
                        case SignCheckResult.TryAgain:
                            return TryAgainRus;
                        default:
                            break;
                    }
                    break;
                case Language.Eng:
                    switch (SignCheckResult)
                    {
                        case SignCheckResult.Original:
                            return PositiveEng;
                        case SignCheckResult.Imitation:
                            return NegativeEng;
                        case SignCheckResult.TryAgain:
                            return TryAgainEng;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return null;
        }

        public void OnStopAudioClick()
        {
            // Stops only a source that is still playing, but always resets the buttons. This makes
            // the method safe to call from the destroy callback after playback has ended.
            if (currentSoundTrack != null 
                && currentSoundTrack.AudioSrc != null
                && currentSoundTrack.AudioSrc.isPlaying)
            {
                currentSoundTrack.AudioSrc.Stop();
            }
            PlayAudioButton.gameObject.SetActive(true);
            StopAudioButton.gameObject.SetActive(false);
        }

        internal void AutoPlayAudio()
        {
            if (AppSettings.AudioMode)
            {
                OnPlayAudioClick();
            }
        }
    }
}
