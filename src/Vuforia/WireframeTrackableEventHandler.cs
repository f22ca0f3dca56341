/*
 * Shows or hides a tracked target's child content as Vuforia tracking state changes. Start looks
 * up the TrackableBehaviour on the same GameObject and registers this component for state
 * callbacks. Each callback treats DETECTED or TRACKED as found and every other status as lost.
 * Found and lost both walk all child renderers, colliders and wireframe behaviours, switch them on
 * or off together, and then log the trackable's name.
 */
using UnityEngine;

namespace Vuforia
{
    public class WireframeTrackableEventHandler : MonoBehaviour,
                                                  ITrackableEventHandler
    {
        TrackableBehaviour mTrackableBehaviour;

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Registration happens only when a TrackableBehaviour is present; without one no
            // callbacks arrive and the children keep their initial enabled state.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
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

        private void OnTrackingFound()
        {
            // Passing true includes components on inactive children, so they are switched as well
            // and take effect once their GameObject becomes active.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);

            foreach (Renderer r in rendererComponents)
            {
                r.enabled = true;
            }
            foreach (Collider c in colliderComponents)
            {
                c.enabled = true;
            }
            foreach (WireframeBehaviour w in wireframeComponents)
            {
                w.enabled = true;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }

        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);

            foreach (Renderer r in rendererComponents)
            {
                r.enabled = false;
            }
            foreach (Collider c in colliderComponents)
            {
                c.enabled = false;
            }
            foreach (WireframeBehaviour w in wireframeComponents)
            {
                w.enabled = false;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }
    }
}
