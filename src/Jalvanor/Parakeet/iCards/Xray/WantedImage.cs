/*
 * Empty marker component; ZoomImage treats any raycast hit carrying it as the sought picture.
 */
using UnityEngine;

namespace Jalvanor.Parakeet.iCards.Xray
{
    public class WantedImage : MonoBehaviour
    {
    }
}
