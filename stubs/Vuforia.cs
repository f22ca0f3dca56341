// Stand-in for Vuforia's AR camera: a trackable reports each new status, with the one before, to
// the handlers registered with it. OnTrackerUpdate is the camera's part, called by the host.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NOT_FOUND,
            DETECTED,
            TRACKED,
        }

        public string TrackableName { get; set; }
        Status status = Status.NOT_FOUND;
        List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        public void OnTrackerUpdate(Status newStatus)
        {
            Status previousStatus = status;
            status = newStatus;
            foreach (ITrackableEventHandler handler in handlers)
            {
                handler.OnTrackableStateChanged(previousStatus, newStatus);
            }
        }
    }

    public class WireframeBehaviour : Behaviour
    {
    }

    public class WordAbstractBehaviour : TrackableBehaviour
    {
    }
}
