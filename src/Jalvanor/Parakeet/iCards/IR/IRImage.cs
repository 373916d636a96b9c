/*
 * Registers itself with the TrackableBehaviour on the same GameObject and logs the trackable's
 * name each time its status becomes TRACKED. Without that component it logs once and stays
 * unregistered.
 */
using UnityEngine;

namespace Jalvanor.Parakeet.iCards.IR {
    public class IRImage : MonoBehaviour, ITrackableEventHandler {

        private TrackableBehaviour trackableBehaviour;

        private void Start() {
            trackableBehaviour = GetComponent<TrackableBehaviour>();
            if (trackableBehaviour == null) {
                Debug.Log("IRImage:Start : trackableBehaviour == null. Cannot track cards.");
                return;
            }

            trackableBehaviour.RegisterTrackableEventHandler(this);
        }

        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus) {
            // Other statuses, including a lost target, produce no output.
            if (newStatus == TrackableBehaviour.Status.TRACKED) {
                Debug.Log("IRImage:OnTrackableStateChanged : Trackable " + trackableBehaviour.TrackableName + " found");
            }
        }
    }
}
