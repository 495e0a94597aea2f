/*
 * Shows or hides the child renderers, colliders and WireframeBehaviour components of this object
 * as tracking is gained or lost. Start finds the TrackableBehaviour on the same GameObject and
 * registers this handler with it. From then on, state changes arrive through
 * OnTrackableStateChanged, which sends DETECTED and TRACKED to OnTrackingFound and every other
 * status to OnTrackingLost. Both paths collect the same three component sets, including inactive
 * children, and set enabled to true or to false.
 */
using UnityEngine;
using Vuforia;


namespace Vuforia
{
public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES

    /// <summary>
    /// Set in Start; it stays null when the GameObject has no TrackableBehaviour.
    /// </summary>
    private TrackableBehaviour mTrackableBehaviour;
    
    #endregion // PRIVATE_MEMBER_VARIABLES

    #region UNTIY_MONOBEHAVIOUR_METHODS

    // Use this for initialization
    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Registration is skipped when no TrackableBehaviour is found, so that trackable never
        // calls this handler.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS


    #region PUBLIC_METHODS
    
    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Only DETECTED and TRACKED count as found; any other new status hides the content,
        // whatever the previous status was.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS



    #region PRIVATE_METHODS

    private void OnTrackingFound()
    {
        // Passing true includes inactive children, so components under disabled GameObjects are
        // toggled as well.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        WireframeBehaviour[] wireComponents = GetComponentsInChildren<WireframeBehaviour>(true);

        // Enable rendering:
        foreach (Renderer component in rendererComponents)
            component.enabled = true;


        // Enable colliders:
        foreach (Collider component in colliderComponents)
            component.enabled = true;

        // Enable meshes:
        foreach (WireframeBehaviour component in wireComponents)
            component.enabled = true;

        // Reads TrackableName from the field set in Start, so it needs Start to have found a
        // trackable.
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }


    private void OnTrackingLost()
    {
        // Mirrors OnTrackingFound step for step, but disables the same three component sets.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        WireframeBehaviour[] wireComponents = GetComponentsInChildren<WireframeBehaviour>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
            component.enabled = false;


        // Disable colliders:
        foreach (Collider component in colliderComponents)
            component.enabled = false;

        // Disable meshes:
        foreach (WireframeBehaviour component in wireComponents)
            component.enabled = false;

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }

    #endregion // PRIVATE_METHODS
}
}
