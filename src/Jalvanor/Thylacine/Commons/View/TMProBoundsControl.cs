/*
 * Keeps a group of texts at one shared font size: the smallest size that any of them needs to fit
 * its own box. Linked texts are marked Controlled, so their own rescale calls stop. If this text's
 * size falls outside 0.1 to 999, every text resets to 1.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Assertions;
using TMPro;

namespace Jalvanor.Thylacine.Commons.View {
    public class TMProBoundsControl : TMProBounds {
        public List<TMProBounds> LinkedTextMeshes = new List<TMProBounds>();

        public override void RescaleTextToBounds() {

            // handle FLT_MAX or zero cases.
            if( textMesh.fontSize < 0.1f || textMesh.fontSize > 999f ) {
                textMesh.fontSize = 1f;
                foreach (TMProBounds tmb in LinkedTextMeshes) {
                    tmb.textMesh.fontSize = 1f;
                }
                return;
            }


            // With no links, nothing changes, not even this text's own size.
            if (LinkedTextMeshes.Count > 0) {
                float lowestScale = GetLinkedTextScale();
                textMesh.fontSize = lowestScale;
                foreach (TMProBounds tmb in LinkedTextMeshes) {
                    tmb.textMesh.fontSize = lowestScale;
                }
            }
        }

        public float GetLinkedTextScale () {
            float lowestScale = GetTextScale();

            foreach (TMProBounds tmb in LinkedTextMeshes) {
                float linkedScale = tmb.GetTextScale ();
                // For example, scales of 12, 9 and 15 give all texts size 9.
                if (lowestScale > linkedScale) {
                    lowestScale = linkedScale;
                }
                // Force rescale to be synced between the same text!
                tmb.Controlled = true;
            }

            return lowestScale;
        }

    }
}
