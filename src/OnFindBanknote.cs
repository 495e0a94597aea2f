/*
 * Links one Vuforia image target to DetectSceneController. Tracking events report this component's
 * Nominal, Modification and Side as found or lost. On each unpaused frame while the target is
 * tracked, its pose is checked against the controller's expected camera position and rotation,
 * each axis with its own tolerance. The result goes to UpdateIsBnkInAvailablePosition, with a flag
 * for whether Y matched the target turned by 180 degrees.
 */
using System;
using Assets.Scripts;
using UnityEngine;
using Vuforia;

public class OnFindBanknote : MonoBehaviour, ITrackableEventHandler
{
        public Nominal Nominal;
        public Modification Modification;
        public Side Side;

        public bool IsLedActivated;

        public TrackableBehaviour TrackableBehaviour;
        public DetectSceneController DetectSceneController;

        private TrackableBehaviour.Status _currentStatus;

        private Transform _transform;

        private void Start()
        {
            _transform = GetComponent<Transform>();
            if (TrackableBehaviour != null)
            {
                TrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
            // Events that arrive before Vuforia has started are ignored entirely, so
            // _currentStatus keeps its previous value.
            var vArc = VuforiaARController.Instance;
            if (vArc != null && !vArc.HasStarted)
            {
                return;
            }

            _currentStatus = newStatus;
            // Detected, tracked and extended-tracked all count as found; any other status reports
            // the banknote lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                DetectSceneController.OnBnkFound(Nominal, Modification, Side);
            }
            else
            {
                DetectSceneController.OnBnkLost();
            }
        }
    public void Update()
    {
        if (DetectSceneController.IsPause) { return; }

        if (_transform != null && _currentStatus == TrackableBehaviour.Status.DETECTED
            || _currentStatus == TrackableBehaviour.Status.TRACKED
            || _currentStatus == TrackableBehaviour.Status.EXTENDED_TRACKED
            )
        {
            var camPos = _transform.position;
            var camRot = _transform.eulerAngles;
            bool isInAvailablePosition = false;
            bool isCamRotReverceY = false;
            isInAvailablePosition = IsInAvailablePosition(camPos, camRot);

            if(isInAvailablePosition) {
                // The reversal flag is computed only for an accepted pose and stays false
                // otherwise.
                isCamRotReverceY = IsReverceRotY(camRot);
            }

            DetectSceneController.UpdateIsBnkInAvailablePosition(isInAvailablePosition, isCamRotReverceY);
        }
    }

  /// <summary>
  /// True only when reversal is enabled and Y is within CamRotDY of CamRotY + 180. Example: CamRotY
  /// 90, CamRotDY 10 and a measured Y of 265 give |270 - 265| = 5, which passes.
  /// </summary>
  private bool IsReverceRotY(Vector3 camRot){
      return DetectSceneController.IsReverceEnabled && (
          Math.Abs(DetectSceneController.CamRotY + 180 - camRot.y) < DetectSceneController.CamRotDY ||
          Math.Abs(DetectSceneController.CamRotY + 180 - camRot.y) > 360 - DetectSceneController.CamRotDY);
  }

  /// <summary>
  /// Every position axis must be within its tolerance, and every angle too. An angle difference
  /// above 360 minus the tolerance also counts as near, to allow for wrap-around: target 0, reading
  /// 355 and tolerance 10 give 355 &gt; 350. Y also passes when IsReverceRotY holds.
  /// </summary>
  private bool IsInAvailablePosition(Vector3 camPos, Vector3 camRot){
    var isReverseCamRotY = IsReverceRotY(camRot);

    return Math.Abs(DetectSceneController.CamPosX - camPos.x) < DetectSceneController.CamPosDX &&
        Math.Abs(DetectSceneController.CamPosY - camPos.y) < DetectSceneController.CamPosDY &&
        Math.Abs(DetectSceneController.CamPosZ - camPos.z) < DetectSceneController.CamPosDZ &&
        (Math.Abs(DetectSceneController.CamRotX - camRot.x) < DetectSceneController.CamRotDX ||
          Math.Abs(DetectSceneController.CamRotX - camRot.x) > 360 - DetectSceneController.CamRotDX) &&
        (Math.Abs(DetectSceneController.CamRotY - camRot.y) < DetectSceneController.CamRotDY ||
          Math.Abs(DetectSceneController.CamRotY - camRot.y) > 360 - DetectSceneController.CamRotDY || isReverseCamRotY) &&
        (Math.Abs(DetectSceneController.CamRotZ - camRot.z) < DetectSceneController.CamRotDZ ||
          Math.Abs(DetectSceneController.CamRotZ - camRot.z) > 360 - DetectSceneController.CamRotDZ);

  }
}
