/*
 * Records an off-screen and an on-screen pose for a UI element and the extra transforms in
 * ObjectsToSavePositionsOf, then snaps or tweens between the two. Each pose is a set of parallel
 * lists: entry 0 belongs to the root transform, and entry i+1 belongs to
 * ObjectsToSavePositionsOf[i], or to child i when animating. The Store methods fill the lists, and
 * CalculateScreenPositionsFromAnchorPositions rewrites the stored positions relative to the root's
 * anchors. The Switch methods snap to a pose, while AnimateIn, AnimateOut and AnimateToParentY
 * drive tweens, the first two through InitiateAnimation. GetAnchors overwrites the shared anchors
 * and anchorsCenterPosition fields on every call, so callers must read them before calling it
 * again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Parakeet.Utils
{
    [Serializable]
    public class AnimationUtil : MonoBehaviour
    {
        // list with references to extra objects that need animating
        public List < Transform > ObjectsToSavePositionsOf = new List < Transform > ();

        /// <summary>
        /// Pose lists. Each must hold one entry for the root plus one per tracked object, in the
        /// same order, for the i+1 lookups below to line up.
        /// </summary>
        public List < Quaternion > OffscreenRotations = new List < Quaternion > ();
        public List < Quaternion > OnscreenRotations = new List < Quaternion > ();

        public List < Vector3 > OffscreenPositions = new List < Vector3 > ();
        public List < Vector3 > OnscreenPositions = new List < Vector3 > ();

        public List < Vector3 > OffscreenScales = new List < Vector3 > ();
        public List < Vector3 > OnscreenScales = new List < Vector3 > ();

        /// <summary>
        /// anchoredPosition3D values captured by the Store methods.
        /// CalculateScreenPositionsFromAnchorPositions turns them into the local positions kept in
        /// the plain position lists.
        /// </summary>
        public List < Vector3 > OffscreenPositionsRelativeToAnchorsCenter = new List <Vector3> ();
        public List < Vector3 > OnscreenPositionsRelativeToAnchorsCenter = new List <Vector3> ();
        /// <summary>
        /// Scratch results of GetAnchors: the last RectTransform's anchor box and its centre in
        /// canvas units. Each GetAnchors call overwrites both.
        /// </summary>
        public Rect anchors = new Rect ();
        public Vector3 anchorsCenterPosition = new Vector3 ();

        /// <summary>
        /// Per-entry start delays in seconds for AnimateIn and AnimateOut. The Store methods reset
        /// every entry to 0.
        /// </summary>
        public List < float > AppearDelay = new List < float > ();
        public List < float > DissapearDelay = new List < float > ();

        /// <summary>
        /// Tween length in seconds, and the per-child stagger step used by AnimateToParentY.
        /// </summary>
        public float _animationDuration = .5f, 
                     _delay = 0.1f;

        public AnimationUtil () {}

        /// <summary>
        /// True when the three off-screen pose lists and AppearDelay are each non-null and
        /// non-empty, which makes entry 0 (the root) readable.
        /// </summary>
        private bool ValidOffScreenTransform
        {
            get
            {
                bool validPosition = OffscreenPositions != null && OffscreenPositions.Count != 0 ? true : false,
                     validRotation = OffscreenRotations != null && OffscreenRotations.Count != 0 ? true : false,
                     validScale    = OffscreenScales != null && OffscreenScales.Count != 0 ? true : false,
                     validTiming   = AppearDelay != null && AppearDelay.Count != 0 ? true : false;

                return validPosition && validRotation && validScale && validTiming; 
            }
        }
        /// <summary>
        /// Adds a count check on top of ValidOffScreenTransform: every list needs at least
        /// childCount + 1 entries, so 3 children need 4. It reads this component's own child count
        /// and does not check the lists for null.
        /// </summary>
        private bool EnoughOffScreenChildTransforms
        {
            get
            {
                // +1 because all these values also contain default values of the top level transform
                bool validPosition = OffscreenPositions.Count >= transform.childCount + 1 ? true : false,
                     validRotation = OffscreenRotations.Count >= transform.childCount + 1 ? true : false,
                     validScale    = OffscreenScales.Count >= transform.childCount + 1 ? true : false,
                     validTiming   = AppearDelay.Count >= transform.childCount + 1 ? true : false;

                return validPosition && validRotation && validScale && validTiming;
            }
        }

        /// <summary>
        /// Same check as ValidOffScreenTransform, for the on-screen lists paired with
        /// DissapearDelay.
        /// </summary>
        private bool ValidOnScreenTransform
        {
            get
            {
                bool validPosition = OnscreenPositions != null && OnscreenPositions.Count != 0 ? true : false,
                     validRotation = OnscreenRotations != null && OnscreenRotations.Count != 0 ? true : false,
                     validScale    = OnscreenScales != null && OnscreenScales.Count != 0 ? true : false,
                     validTiming   = DissapearDelay != null && DissapearDelay.Count != 0 ? true : false;

                return validPosition && validRotation && validScale && validTiming;
            }
        }
        private bool EnoughOnScreenChildTransforms
        {
            get
            {
                // +1 because all these values also contain default values of the top level transform
                bool validPosition = OnscreenPositions.Count >= transform.childCount + 1 ? true : false,
                     validRotation = OnscreenRotations.Count >= transform.childCount + 1 ? true : false,
                     validScale    = OnscreenScales.Count >= transform.childCount + 1 ? true : false,
                     validTiming   = DissapearDelay.Count >= transform.childCount + 1 ? true : false;
                
                return validPosition && validRotation && validScale && validTiming;
            }
        }

        /// <summary>
        /// Total time of an outgoing animation: the duration plus the largest delay, floored at 0.
        /// For example, 0.5 with delays {0, 0.2, 0.4} gives 0.9.
        /// </summary>
        public float DissappearAnimDuration
        {
            get
            {
                float extraDelay = 0;

                foreach (var item in DissapearDelay)
                {
                    if ( item > extraDelay )
                    {
                        extraDelay = item;
                    }
                }

                return _animationDuration + extraDelay;
            }
        }
        /// <summary>
        /// Same calculation over AppearDelay.
        /// </summary>
        public float AppearAnimDuration
        {
            get
            {
                float extraDelay = 0;
                
                foreach (var item in AppearDelay)
                {
                    if ( item > extraDelay )
                    {
                        extraDelay = item;
                    }
                }

                return _animationDuration + extraDelay;
            }
        }

        /// <summary>
        /// Converts each tracked object's anchored position into a local position relative to the
        /// root, first for the off-screen pose and then for the on-screen pose. Entry 0 is left as
        /// stored. It does nothing unless both poses are valid, and it needs an entry in the
        /// relative-position lists for each tracked object.
        /// </summary>
        public void CalculateScreenPositionsFromAnchorPositions()
        {
            if (!ValidOffScreenTransform || !ValidOnScreenTransform)
            {
                return;
            }

            // The root is put into its off-screen position and scale before the tracked objects
            // are measured.
            transform.localPosition = OffscreenPositions[0];
            transform.localScale    = OffscreenScales[0];

            for (int i = 0; i < ObjectsToSavePositionsOf.Count; i++)
            {
                var item = ObjectsToSavePositionsOf[i];
                RectTransform rt = item.GetComponent<RectTransform>();
                item.localScale = OffscreenScales[i+1];
                rt.anchoredPosition3D = OffscreenPositionsRelativeToAnchorsCenter[i+1];

                // Example with a 1920x1080 canvas: an item anchored at (0.5, 0) has centre (960,
                // 0), and adding an offset of (10, 20) gives (970, 20). A root stretched 0..1 has
                // centre (960, 540), so the stored position becomes (10, -520). The z parts cancel
                // because both centres take this object's world z.
                GetAnchors(rt);
                // The item's anchor centre must be read here, before the next GetAnchors call
                // overwrites anchorsCenterPosition with the root's.
                Vector3 fixAnchorPosition = anchorsCenterPosition + OffscreenPositionsRelativeToAnchorsCenter[i+1];
                GetAnchors(transform.GetComponent<RectTransform>());
                fixAnchorPosition = fixAnchorPosition - anchorsCenterPosition; // remove parent anchors as this will be calculated by positioning the parent transform when the object is toggled

                OffscreenPositions[i+1] = fixAnchorPosition;
            }

            // The on-screen pass sets only the root's position; it applies no scale.
            transform.localPosition = OnscreenPositions[0];

            for (int i = 0; i < ObjectsToSavePositionsOf.Count; i++)
            {
                var item = ObjectsToSavePositionsOf[i];
                RectTransform rt = item.GetComponent<RectTransform>();
                rt.anchoredPosition3D = OnscreenPositionsRelativeToAnchorsCenter[i+1];

                GetAnchors(rt);
                Vector3 fixAnchorPosition = anchorsCenterPosition + OnscreenPositionsRelativeToAnchorsCenter[i+1];
                GetAnchors(transform.GetComponent<RectTransform>());
                fixAnchorPosition = fixAnchorPosition - anchorsCenterPosition; // remove parent anchors as this will be calculated by positioning the parent transform when the object is toggled

                OnscreenPositions[i+1] = fixAnchorPosition;
            }

            // reset
            SwitchToOffscreenTransforms();
        }

        /// <summary>
        /// Copies the anchor box of myTransform into anchors and computes its centre in canvas
        /// units as canvas size times the mean anchor. For example, anchors 0.2..0.6 on a 1000-wide
        /// canvas give x = 400. The z component is this object's world z, not myTransform's. A
        /// GameObject named RootCanvas with a RectTransform must exist; it is looked up again on
        /// every call.
        /// </summary>
        public void GetAnchors(RectTransform myTransform)
        {
            anchors.xMin = myTransform.anchorMin.x;
            anchors.xMax = myTransform.anchorMax.x;
            anchors.yMin = myTransform.anchorMin.y;
            anchors.yMax = myTransform.anchorMax.y;

            RectTransform canvas = GameObject.Find("RootCanvas").GetComponent<RectTransform>();

            anchorsCenterPosition = new Vector3(  (canvas.sizeDelta.x * (anchors.xMin + anchors.xMax) / 2f),
                                                  (canvas.sizeDelta.y * (anchors.yMin + anchors.yMax) / 2f),
                                                  transform.position.z );
        }

        /// <summary>
        /// Captures the current state as the off-screen pose. It clears the lists, then adds the
        /// root at index 0 and one entry per tracked object, each with a zero appear delay. Run it
        /// while everything sits in its off-screen layout.
        /// </summary>
        public void StoreElementsOffscreenTransforms()
        {
            OffscreenPositions.Clear();
            OffscreenRotations.Clear();
            OffscreenScales.Clear();
            AppearDelay.Clear();

            OffscreenPositionsRelativeToAnchorsCenter.Clear();
            RectTransform rt = transform.GetComponent<RectTransform>();
            GetAnchors(rt);
            OffscreenPositionsRelativeToAnchorsCenter.Add(rt.anchoredPosition3D);


            OffscreenPositions.Add(transform.localPosition);
            OffscreenRotations.Add(transform.localRotation);
            OffscreenScales.Add(transform.localScale);
            AppearDelay.Add(0);

            foreach (var item in ObjectsToSavePositionsOf)
            {
                RectTransform itemRectTransform = item.GetComponent<RectTransform>();
                GetAnchors(itemRectTransform);
                OffscreenPositionsRelativeToAnchorsCenter.Add(itemRectTransform.anchoredPosition3D);

                OffscreenPositions.Add(item.localPosition);
                OffscreenRotations.Add(item.localRotation);
                OffscreenScales.Add(item.localScale);
                AppearDelay.Add(0);
            }
        }
        /// <summary>
        /// Mirror of StoreElementsOffscreenTransforms for the on-screen lists and DissapearDelay.
        /// </summary>
        public void StoreElementsOnscreenTransforms()
        {
            OnscreenPositions.Clear();
            OnscreenRotations.Clear();
            OnscreenScales.Clear();
            DissapearDelay.Clear();

            OnscreenPositionsRelativeToAnchorsCenter.Clear();
            RectTransform rt = transform.GetComponent<RectTransform>();
            GetAnchors(rt);
            OnscreenPositionsRelativeToAnchorsCenter.Add(rt.anchoredPosition3D);

            OnscreenPositions.Add(transform.localPosition);
            OnscreenRotations.Add(transform.localRotation);
            OnscreenScales.Add(transform.localScale);
            DissapearDelay.Add(0);

            foreach (var item in ObjectsToSavePositionsOf)
            {
                RectTransform itemRectTransform = item.GetComponent<RectTransform>();
                GetAnchors(itemRectTransform);
                OnscreenPositionsRelativeToAnchorsCenter.Add(itemRectTransform.anchoredPosition3D);

                OnscreenPositions.Add(item.localPosition);
                OnscreenRotations.Add(item.localRotation);
                OnscreenScales.Add(item.localScale);
                DissapearDelay.Add(0);
            }
        }

        /// <summary>
        /// Snaps the root and every tracked object to the stored off-screen pose without tweening.
        /// There is no validity check here, so the lists must already hold Count + 1 entries.
        /// </summary>
        public void SwitchToOffscreenTransforms()
        {
            transform.localPosition = OffscreenPositions[0];
            transform.localRotation = OffscreenRotations[0];
            transform.localScale    = OffscreenScales[0];
            
            for (int i = 0; i < ObjectsToSavePositionsOf.Count; i++)
            {
                var item = ObjectsToSavePositionsOf[i];
                RectTransform rt = item.GetComponent<RectTransform>();
                GetAnchors(rt);
                item.localPosition = OffscreenPositions[i+1];
                item.localRotation = OffscreenRotations[i+1];
                item.localScale    = OffscreenScales[i+1];
                // Assigned after localPosition, so the anchored value decides where the item ends
                // up.
                rt.anchoredPosition3D = OffscreenPositionsRelativeToAnchorsCenter[i+1];
            }
        }
        /// <summary>
        /// Same as SwitchToOffscreenTransforms, using the on-screen lists.
        /// </summary>
        public void SwitchToOnscreenTransforms()
        {
            transform.localPosition = OnscreenPositions[0];
            transform.localRotation = OnscreenRotations[0];
            transform.localScale    = OnscreenScales[0];

            for (int i = 0; i < ObjectsToSavePositionsOf.Count; i++)
            {
                var item = ObjectsToSavePositionsOf[i];
                RectTransform rt = item.GetComponent<RectTransform>();
                GetAnchors(rt);
                item.localPosition = OnscreenPositions[i+1];
                item.localRotation = OnscreenRotations[i+1];
                item.localScale    = OnscreenScales[i+1];
                rt.anchoredPosition3D = OnscreenPositionsRelativeToAnchorsCenter[i+1];
            }
        }

        /// <summary>
        /// Snaps the given transform and its direct children to the off-screen pose, limited by the
        /// three flags; childrenOnly leaves the root as it is. Child i takes entry i+1, so the
        /// children must be in the order the lists were stored in. When the lists are empty it logs
        /// and changes nothing. When they are too short for the children, only the root is set.
        /// </summary>
        public void SetStartTransform (Transform transform, bool positions = true, bool rotations = true, bool scales = true, bool childrenOnly = false)
        {
            if ( ValidOffScreenTransform )
            {
                // the root only where AnimateIn will bring it back
                if ( positions && !childrenOnly )
                    transform.localPosition = OffscreenPositions[0];

                if ( rotations && !childrenOnly )
                    transform.localRotation = OffscreenRotations[0];

                if ( scales && !childrenOnly )
                    transform.localScale    = OffscreenScales[0];

                // The count check uses this component's child count, while the loop walks the
                // passed transform's children. The two must be the same object or have equal child
                // counts.
                if ( EnoughOffScreenChildTransforms ) // will set rest of children
                {
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        if ( positions )
                            transform.GetChild(i).localPosition = OffscreenPositions[i+1];

                        if ( rotations )
                            transform.GetChild(i).localRotation = OffscreenRotations[i+1];

                        if ( scales )
                            transform.GetChild(i).localScale    = OffscreenScales[i+1];
                    }
                }
                else
                {
                    Debug.Log("ScreenRenderer:SetStartPos : " + transform.gameObject.name + " does not have enough Offscreen transforms set for children. Cannot set children to default position.");
                }
            }
            else
            {
                Debug.Log("ScreenRenderer:SetStartPos : " + transform.gameObject.name + " does not have (enough) Offscreen transforms set. Cannot set to default position.");
            }
        }

        /// <summary>
        /// Snaps gameObject to its off-screen pose, then tweens it and its children to the
        /// on-screen pose, using AppearDelay as start delays. The snap happens before the active
        /// check, so an inactive object is still moved off-screen but is not animated.
        /// </summary>
        public void AnimateIn (GameObject gameObject, bool childrenOnly = false, iTween.EaseType easeType = iTween.EaseType.easeOutBack, bool positions = true, bool rotations = true, bool scales = true)
        {
            SetStartTransform(gameObject.transform, positions, rotations, scales, childrenOnly);

            if ( !gameObject.activeSelf )
            {
                Debug.Log("ScreenRenderer:AnimateIn : " + gameObject.name + " is inactive? Cannot animate children in.");

                return;
            }

            if ( ValidOnScreenTransform && ValidOffScreenTransform ) 
            {
                // the root
                if ( !childrenOnly )
                {
                    InitiateAnimation(AppearDelay[0], gameObject, OnscreenPositions[0], OnscreenRotations[0], OnscreenScales[0], easeType, positions, rotations, scales);
                }
                
                // the children
                if ( EnoughOnScreenChildTransforms && EnoughOffScreenChildTransforms )
                {
                    // Children are tweened only when both poses have childCount + 1 entries; the
                    // root tween above runs either way.
                    for (int i = 0; i < gameObject.transform.childCount; i++)
                    {
                        InitiateAnimation(AppearDelay[i+1], gameObject.transform.GetChild(i).gameObject, OnscreenPositions[i+1], OnscreenRotations[i+1], OnscreenScales[i+1], easeType, positions, rotations, scales);
                    }
                }
                else
                {
                    Debug.Log("ScreenRenderer:AnimateIn : " + gameObject.name + " does not have (enough) child Onscreen transforms set for children. Cannot animate children in.");
                }
            }
            else
            {
                Debug.Log("ScreenRenderer:AnimateIn : " + gameObject.name + " does not have (enough) Offscreen transforms set. Cannot animate in.");
            }
        }

        /// <summary>
        /// Tweens from the current state to the off-screen pose using DissapearDelay. Unlike
        /// AnimateIn it does not snap first, and it returns at once for an inactive object.
        /// </summary>
        public void AnimateOut (GameObject gameObject, bool childrenOnly = false, iTween.EaseType easeType = iTween.EaseType.easeInBack, bool positions = true, bool rotations = true, bool scales = true)
        {
            if ( !gameObject.activeSelf )
            {
                Debug.Log("ScreenRenderer:AnimateOut : " + gameObject.name + " is inactive? Cannot animate children out.");

                return;
            }
            
            if ( ValidOffScreenTransform && ValidOnScreenTransform )
            {   
                // the root
                if ( !childrenOnly )
                {
                    InitiateAnimation(DissapearDelay[0], gameObject, OffscreenPositions[0], OffscreenRotations[0], OffscreenScales[0], easeType, positions, rotations, scales);
                }
                
                // the children
                if ( EnoughOffScreenChildTransforms && EnoughOnScreenChildTransforms )
                {
                    for (int i = 0; i < gameObject.transform.childCount; i++)
                    {
                        InitiateAnimation(DissapearDelay[i+1], gameObject.transform.GetChild(i).gameObject, OffscreenPositions[i+1], OffscreenRotations[i+1], OffscreenScales[i+1], easeType, positions, rotations, scales);
                    }
                }
                else
                {
                    Debug.Log("ScreenRenderer:AnimateOut : " + gameObject.name + " does not have (enough) child Offscreen transforms set. Cannot animate children out.");
                }
            }
            else
            {
                Debug.Log("ScreenRenderer:AnimateOut : " + gameObject.name + " does not have (enough) Offscreen transforms set. Cannot animate out.");
            }
        }

        /// <summary>
        /// Works on this component's children; gameObject only appears in the log messages. Each
        /// child first jumps to the root's off-screen y, rotation and scale, keeping its own x and
        /// z. It then tweens to the root's on-screen y, rotation and scale, staggered by i *
        /// _delay, so with _delay 0.1 the fourth child starts after 0.3 s.
        /// </summary>
        public void AnimateToParentY (GameObject gameObject, iTween.EaseType easeType = iTween.EaseType.easeOutBack, bool positions = true, bool rotations = true, bool scales = true)
        {
            // set all at the "out" positions but keep parents y position
            if ( ValidOffScreenTransform )
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform t = transform.GetChild (i);
                    if ( positions )
                        t.localPosition = new Vector3 (t.localPosition.x, OffscreenPositions[0].y, t.localPosition.z);

                    if ( rotations )
                        t.localRotation = OffscreenRotations[0];

                    if ( scales )
                        t.localScale    = OffscreenScales[0];
                }
            }
            else
            {
                Debug.Log("ScreenRenderer:AnimateToParentY : " + gameObject.name + " does not have (enough) Offscreen transforms set. Cannot set offscreen position.");
            }

            if ( ValidOnScreenTransform )
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform t = transform.GetChild (i);
                    if ( positions )
                    {
                        // x and z are read after the jump above, so they are the child's own
                        // values and only y changes.
                        t.gameObject.MoveTo ( new Vector3 (t.localPosition.x, OnscreenPositions[0].y, t.localPosition.z))
                         .EaseType (iTween.EaseType.easeOutBack).Delay (i * _delay).Time (_animationDuration).IsLocal (true).Execute();
                    }
                    
                    if ( rotations )
                    {
                        t.gameObject.RotateTo (OnscreenRotations[0].eulerAngles)
                         .EaseType (iTween.EaseType.easeOutBack).Delay (i * _delay).Time (_animationDuration).IsLocal (true).Execute();
                    }   
                    
                    if ( scales ) 
                    {
                        t.gameObject.ScaleTo (OnscreenScales[0])
                         .EaseType (iTween.EaseType.easeOutBack).Delay (i * _delay).Time (_animationDuration).IsLocal (true).Execute();
                    }
                }
            }
            else
            {
                Debug.Log("ScreenRenderer:AnimateToParentY : " + gameObject.name + " does not have (enough) Onscreen transforms set. Cannot animate in.");
            }
        }

        /// <summary>
        /// Starts up to three independent local-space tweens on animObj, all sharing the same
        /// delay, ease and _animationDuration. A false flag leaves that property where it is.
        /// </summary>
        private void InitiateAnimation (float delay, GameObject animObj, Vector3 pos, Quaternion rot, Vector3 scale, iTween.EaseType easeType, bool positions = true, bool rotations = true, bool scales = true)
        {
            if ( positions )
            {
                animObj.MoveTo (pos)
                 .EaseType (easeType).Delay (delay).Time (_animationDuration).IsLocal (true).Execute();
            }
            
            if ( rotations )
            {
                animObj.RotateTo (rot.eulerAngles)
                 .EaseType (easeType).Delay (delay).Time (_animationDuration).IsLocal (true).Execute();
            }

            if ( scales )
            {
                animObj.ScaleTo (scale)
                 .EaseType (easeType).Delay (delay).Time (_animationDuration).IsLocal (true).Execute();
            }
        }
    }
}
