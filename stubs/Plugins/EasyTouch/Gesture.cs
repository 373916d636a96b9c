// Stand-in for the EasyTouch plug-in's Gesture (not here): declared in this namespace so its name does not clash with the project's Amigo.Gesture.
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.View
{
    public class Gesture
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }
}
