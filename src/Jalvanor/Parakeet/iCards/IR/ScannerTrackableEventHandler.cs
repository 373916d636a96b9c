/*
 * Relays Vuforia tracking changes for one card to a ScannerView, tagged with the card's category.
 * DETECTED, TRACKED and EXTENDED_TRACKED count as found, and every other status counts as lost.
 */
using UnityEngine;
using Category = Jalvanor.Parakeet.Core.Data.Categories;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet.iCards.IR {
    public class ScannerTrackableEventHandler : MonoBehaviour, ITrackableEventHandler {

        private TrackableBehaviour _trackableBehaviour;
        public Category category;
        public ScannerView listener;

        void Start() {
            _trackableBehaviour = GetComponent<TrackableBehaviour>();
            _trackableBehaviour.RegisterTrackableEventHandler(this);
        }

        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus) {
            // Found is reported on every state change into one of these statuses, so a move from
            // DETECTED to TRACKED calls TrackableFound twice in a row.
            if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
                OnTrackingFound();
            else
                OnTrackingLost();
        }

        private void OnTrackingFound() {
            if (listener != null)
                listener.TrackableFound(category);
        }

        private void OnTrackingLost() {
            if (listener != null)
                listener.TrackableLost(category);
        }

    }
}
