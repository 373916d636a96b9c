// Stand-in for the Vuforia (QCAR) plug-in's trackables (not here): a target's status is set by the host (SetStatus) and reported to the registered handlers as the camera would.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public abstract class TrackableBehaviour : MonoBehaviour
{
    public enum Status { UNKNOWN, NOT_FOUND = 2, DETECTED, TRACKED, EXTENDED_TRACKED }

    public string trackableName;

    List<ITrackableEventHandler> handlers;
    Status status;

    public string TrackableName { get { return string.IsNullOrEmpty(trackableName) ? gameObject.name : trackableName; } }

    List<ITrackableEventHandler> Handlers { get { return handlers ?? (handlers = new List<ITrackableEventHandler>()); } }

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
    {
        if (handler != null && !Handlers.Contains(handler)) Handlers.Add(handler);
    }

    // Reports a change only, as the camera does; handlers that were destroyed are skipped.
    public void SetStatus(Status newStatus)
    {
        if (newStatus == status) return;
        Status previous = status;
        status = newStatus;
        foreach (var h in Handlers.ToArray())
        {
            if (h is UnityEngine.Object o && o == null) continue;
            h.OnTrackableStateChanged(previous, newStatus);
        }
    }

    public static TrackableBehaviour FindByName(string name)
    {
        foreach (var t in FindObjectsOfType<TrackableBehaviour>())
            if (t.TrackableName == name) return t;
        return null;
    }
}

public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }

public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }

public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
