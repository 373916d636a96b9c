/*
 * Base MonoBehaviour for scroll-list item views, plus the record that says which view to spawn for
 * an item. Every record gets a fresh GUID string as its Key, and the view keeps the record it was
 * given through Data.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;

namespace Jalvanor.Thylacine.Commons.View {
    public class ScrollViewItemBase : MonoBehaviour {
        protected ScrollViewItemData _data;
        public ScrollViewItemBase() {
        }
        protected virtual void Awake() {
        }
        protected virtual void Start() {
        }
        protected virtual void OnEnable() {
        }
        protected virtual void OnDisable() {
        }
        protected virtual void OnDestroy() {
        }
        protected virtual void Update() {
        }
        /// <summary>
        /// Virtual, so a subclass can override it to react when a record is assigned.
        /// </summary>
        public virtual ScrollViewItemData Data {
            get { return _data; }
            set { _data = value; }
        }
    }
    public class ScrollViewItemData {
        public ScrollViewItemBase ViewToSpawn;
        public string Key = string.Empty;
        public ScrollViewItemData() {
            Key = System.Guid.NewGuid().ToString();
        }
        public ScrollViewItemData( ScrollViewItemBase viewToSpawn ) : this(){
            ViewToSpawn = viewToSpawn;
        }
        /// <summary>
        /// Only ViewToSpawn is copied; this() makes a new Key, so a copy never shares the source's
        /// Key.
        /// </summary>
        public ScrollViewItemData( ScrollViewItemData data ) : this(){
            ViewToSpawn = data.ViewToSpawn;
        }
    }
}
