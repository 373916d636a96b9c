/*
 * Shows a list of ScrollViewItemData as a vertical or horizontal strip of pooled item views, and
 * keeps views alive only near the visible rectangle. Touch handlers set a speed and a direction.
 * Update moves every view, recycles views that leave the rectangle into a pool, spawns views for
 * data that enters it, and tweens the content back when a gap opens at the first or last item.
 * _firstDataIndex and _lastDataIndex name the data held by the first and last views, and
 * AddItemFront, AddItemBack and RemoveItem keep them in step with _itemViewList. Data changes made
 * after Start shift those indices and rebuild the views through ReloadCurrentData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Thylacine.Commons.View {
	/// <summary>
	/// Awake reads this BoxCollider and sizes it to _scrollView, so the attribute makes sure one
	/// exists.
	/// </summary>
	[RequireComponent(typeof(BoxCollider))]
	[Obsolete("Check the TODOs in the code")]
	public class ScrollViewBase : MonoBehaviour {
		[SerializeField]
		protected bool _verticalScrollView = true;//otherwise horizontal
		[SerializeField]
		protected bool _loopScrollView = false;//infinite
		[SerializeField]
		protected CustomRect _scrollView = CustomRect.One;
		[SerializeField]
		protected Color _scrollViewDebugColor = Color.white;
		//limits should be relative to scrollview
		[SerializeField]
		protected float _minimumLimit = 0f;//minimum distance AFTER scrollview before spawning more items (more negative = goes further before trying to spawn stuff)
		/// <summary>
		/// Vertical checks compare the last view's y with Bottom + _minimumLimit and the first
		/// view's y with Top + _maximumLimit. Horizontal checks use Left + _minimumLimit for the
		/// first view and Right + _maximumLimit for the last. Start and ReloadCurrentData stop
		/// adding views once the last view passes the same bottom or right limit.
		/// </summary>
		[SerializeField]
		protected float _maximumLimit = 0f;//maximum distance AFTER scrollview before deleting items (more positive = goes further before trying to delete stuff)
		/// <summary>
		/// The add loops keep spawning while the outer view lies inside Top + _maximumSpawn or
		/// Bottom + _minimumSpawn (vertical), or inside Right + _maximumSpawn or Left +
		/// _minimumSpawn (horizontal).
		/// </summary>
		[SerializeField]
		protected float _minimumSpawn = 0f;//scrollview "minus" this value determines minimum distance where items are guaranteed to spawn
		[SerializeField]
		protected float _maximumSpawn = 0f;//scrollview "plus" this value determines maximum distance where items are guaranteed to spawn
		/// <summary>
		/// Gap between neighbouring views, applied through the OtherAnchor offsets in AddItemFront
		/// and AddItemBack. A view anchored directly to an edge of _scrollView gets no gap.
		/// </summary>
		[SerializeField]
		protected float _itemOffset = 0f;
		protected List<ScrollViewItemData> _itemDataList = new List<ScrollViewItemData>();
		/// <summary>
		/// Ordered from first (top or left) to last. Its first view holds
		/// _itemDataList[_firstDataIndex] and its last holds _itemDataList[_lastDataIndex].
		/// </summary>
		protected List<ScrollViewItemBase> _itemViewList = new List<ScrollViewItemBase>();
		private bool _refreshView = true;
		
		/// <summary>
		/// Parent of all item views. The snap tween moves it, and the snap callbacks move its
		/// offset onto the items and return it to the origin.
		/// </summary>
		private GameObject _itemContainer;
		/// <summary>
		/// True from a touch that began on this view until any touch up. Update skips deceleration
		/// while it holds.
		/// </summary>
		private bool _startedTouchingInside = false;
		private bool _scrolling = false;
		private bool _userIsScrolling = false;
		private bool _scrollingUp = false;
		/// <summary>
		/// Magnitude only; the sign comes from _scrollingUp. Update clamps it to [_minimumSpeed,
		/// _maximumSpeed] every frame.
		/// </summary>
		private float _speed = 0f;
		public float _minimumSpeed = 0f;
		public float _maximumSpeed = 10f;
		
		/// <summary>
		/// Subtracted from _speed per second on each moving frame while no touch is held.
		/// </summary>
		public float _deceleration = 0f;
		/// <summary>
		/// Raised by the edge check in Update when the first or last view leaves a gap. The snap
		/// tween starts only once the view is at rest and untouched.
		/// </summary>
		private bool _shouldSnapToStartOrEnd = false;
		/// <summary>
		/// True while the snap tween runs. It keeps Update's move-and-recycle block running at zero
		/// speed, so views can enter and leave during the tween, and it suppresses the edge check.
		/// </summary>
		private bool _isSnappingToStartOrEnd = false;
		
		public bool _disableScrollIfTooFewElements = true;
		/// <summary>
		/// Has effect only when _disableScrollIfTooFewElements is false, because otherwise Update
		/// returns before the snap.
		/// </summary>
		public bool _snapFirstElementIfTooFewElements = true;
		
		/// <summary>
		/// With an empty view list, _lastDataIndex is _firstDataIndex - 1, so the next AddItemBack
		/// yields _firstDataIndex.
		/// </summary>
		private int _firstDataIndex = 0;
		private int _lastDataIndex = 0;
		/// <summary>
		/// Adds two quads against the outer side of both ends of _scrollView at render queue 3001.
		/// Each item gets an ObscurableObjects at queue 3002.
		/// </summary>
		[SerializeField]
		protected bool _createObscurers = true;
		public Material _obscurerMaterial;

		/// <summary>
		/// RemoveItem fills it and GetItemFromPool takes from it. Pooled objects stay inactive
		/// under the container.
		/// </summary>
		private List<ScrollViewItemBase> _deadPool = new List<ScrollViewItemBase>();
		
		/// <summary>
		/// Until Start has built the first views, AddItemData and RemoveItemData only edit the
		/// list.
		/// </summary>
		private bool _startPassed = false;

		#region Unity Messages
		protected virtual void Awake() {
			//create parent of all items
			_itemContainer = new GameObject("Items container");
			_itemContainer.transform.parent = transform;
			_itemContainer.transform.localPosition = Vector3.zero;
			
			BoxCollider bc = GetComponent<BoxCollider>();
			bc.center = new Vector3(_scrollView.Center.x, _scrollView.Center.y, 0f);
			bc.size = new Vector3(_scrollView.Width, _scrollView.Height, 0.01f);

			if(_createObscurers) {
				// Each quad is 2 units deep along the scroll axis. Its collider is destroyed, so
				// the quad only draws. The anchor places its inner edge on the matching end of
				// _scrollView, so the quad extends outward.
				GameObject scrollObscurerTop = GameObject.CreatePrimitive(PrimitiveType.Quad);
				Destroy(scrollObscurerTop.collider);
				scrollObscurerTop.transform.parent = transform;
				scrollObscurerTop.transform.localScale = new Vector3(_scrollView.Width, 2f, 1f);
				scrollObscurerTop.transform.localPosition = new Vector3(0f, 0f, -2f);
				if(_verticalScrollView) {
					scrollObscurerTop.AnchorTo(new Anchor(TextAnchor.LowerCenter), new Vector3(0f, _scrollView.Top, 0f), transform);
				} else {
					scrollObscurerTop.AnchorTo(new Anchor(TextAnchor.MiddleLeft), new Vector3(_scrollView.Right, 0f, 0f), transform);
				}
				scrollObscurerTop.renderer.material = _obscurerMaterial;
				scrollObscurerTop.AddComponent<ObscurableObjects>().RenderQueue = 3001;
				scrollObscurerTop.GetComponent<ObscurableObjects>().UpdateRenderers();

				GameObject scrollObscurerBottom = GameObject.CreatePrimitive(PrimitiveType.Quad);
				Destroy(scrollObscurerBottom.collider);
				scrollObscurerBottom.transform.parent = transform;
				scrollObscurerBottom.transform.localScale = new Vector3(_scrollView.Width, 2f, 1f);
				scrollObscurerBottom.transform.localPosition = new Vector3(0f, 0f, -2f);
				if(_verticalScrollView) {
					scrollObscurerBottom.AnchorTo(new Anchor(TextAnchor.UpperCenter), new Vector3(0f, _scrollView.Bottom, 0f), transform);
				} else {
					scrollObscurerBottom.AnchorTo(new Anchor(TextAnchor.MiddleRight), new Vector3(_scrollView.Left, 0f, 0f), transform);
				}
				scrollObscurerBottom.renderer.material = _obscurerMaterial;
				scrollObscurerBottom.AddComponent<ObscurableObjects>().RenderQueue = 3001;
				scrollObscurerBottom.GetComponent<ObscurableObjects>().UpdateRenderers();
			}
		}
		
		protected virtual void Start()	{
			
			_firstDataIndex = 0;
			// -1 lets the first AddItemBack advance to data 0.
			_lastDataIndex = -1;

			for(int i = 0; i < _itemDataList.Count; i++) {
				AddItemBack();
				if(_verticalScrollView) {
					// Stops as soon as the newest view lies past the limit, so a long list creates
					// only the views near the rectangle.
					if(_itemViewList.Last().transform.localPosition.y < _scrollView.Bottom + _minimumLimit) {
						break;
					}
				}
				if(!_verticalScrollView) {
					if(_itemViewList.Last().transform.localPosition.x > _scrollView.Right + _maximumLimit) {
						break;
					}
				}
			}
			// Rebuilds the same views from _firstDataIndex at the same first position. It leaves
			// _speed at 0.01, so the first Update runs the recycle and edge checks.
			ReloadCurrentData();
			_startPassed = true;
		}
		
		/// <summary>
		/// The EasyTouch events are static. OnDisable removes the same five handlers, so a disabled
		/// or destroyed view no longer receives touches.
		/// </summary>
		protected virtual void OnEnable() {
			EasyTouch.On_TouchStart += HandleOn_TouchStart;
			EasyTouch.On_TouchUp += HandleOn_TouchUp;
			EasyTouch.On_SwipeStart += HandleOn_SwipeStart;
			EasyTouch.On_Swipe += HandleOn_Swipe;
			EasyTouch.On_SwipeEnd += HandleOn_SwipeEnd;
		}
		
		protected virtual void OnDisable() {
			EasyTouch.On_TouchStart -= HandleOn_TouchStart;
			EasyTouch.On_TouchUp -= HandleOn_TouchUp;
			EasyTouch.On_SwipeStart -= HandleOn_SwipeStart;
			EasyTouch.On_Swipe -= HandleOn_Swipe;
			EasyTouch.On_SwipeEnd -= HandleOn_SwipeEnd;
		}
		
		protected virtual void OnDestroy() {

		}

		protected virtual void Update() {
			if(_itemViewList.Count == 0) {
				return;
			}

			bool disableBecauseTooFewElements = false;
			if(_verticalScrollView) {
				// Here y and w act as top and bottom, and x and z as left and right, matching the
				// edge checks below. Example: top 3 and bottom -4 give a content height of 7,
				// which counts as too few only if 7 is below _scrollView.Height and every data
				// entry has a view.
				disableBecauseTooFewElements = (_itemContainer.GetDataRect().y - _itemContainer.GetDataRect().w < _scrollView.Height && _itemViewList.Count == _itemDataList.Count);
			} else {
				disableBecauseTooFewElements = (_itemContainer.GetDataRect().z - _itemContainer.GetDataRect().x < _scrollView.Width && _itemViewList.Count == _itemDataList.Count);
			}

			if(_disableScrollIfTooFewElements && disableBecauseTooFewElements) {
				return;
			}

			// With the defaults 0 and 10, the 0.01 from ReloadCurrentData survives the clamp. A
			// speed pushed below zero by deceleration becomes 0, which ends scrolling.
			_speed = Mathf.Clamp(_speed, _minimumSpeed, _maximumSpeed);
			_scrolling = _speed != 0f;

			// Also runs during the snap tween at zero speed, so the recycle loops follow the
			// tween's movement.
			if(_scrolling || _isSnappingToStartOrEnd) {

				for(int i = 0; i < _itemViewList.Count; i++) {
					if(_verticalScrollView) {
						// The views move, not the container, so their local positions stay
						// directly comparable to _scrollView.
						_itemViewList[i].gameObject.transform.Translate(0f, (_scrollingUp ? 1 : -1) * _speed * Time.deltaTime, 0f);
					} else {
						_itemViewList[i].gameObject.transform.Translate((_scrollingUp ? 1 : -1) * _speed * Time.deltaTime, 0f, 0f);
					}
				}
				// Vertically, moving up removes views above Top + _maximumLimit and adds after the
				// last while it lies above Bottom + _minimumSpawn. Moving down removes views below
				// Bottom + _minimumLimit and adds before the first while it lies below Top +
				// _maximumSpawn.
				if(_verticalScrollView) {
					//remove all items that are too high or too low
					while(_scrollingUp && _itemViewList.First().transform.localPosition.y > _scrollView.Top + _maximumLimit) {
						RemoveItem(_itemViewList.First());
						// The modulo wraps the index in a looping list. Example: with 5 entries,
						// index 4 becomes 0.
						_firstDataIndex = (_firstDataIndex + 1) % _itemDataList.Count;
					}
					
					//if item is within bounds and has suitable index, add one back / front
					while(!_scrollingUp && _itemViewList.First().transform.localPosition.y < _scrollView.Top + _maximumSpawn) {
						if(_firstDataIndex >= 0) {
							// AddItemFront fails at data 0 of a non-looping list, which ends the
							// loop.
							bool success = AddItemFront();
							if(!success) {
								break;
							}
							
						} else {
							break;
						}
					}
					
					while(!_scrollingUp && _itemViewList.Last().transform.localPosition.y < _scrollView.Bottom + _minimumLimit) {
						RemoveItem(_itemViewList.Last());
						// Steps back with wrap. Example: with 5 entries, index 0 becomes (5 + 0 -
						// 1) % 5 = 4.
						_lastDataIndex = (_itemDataList.Count + _lastDataIndex - 1) % _itemDataList.Count;
					}
					
					//if item is within bounds and has suitable index, add one back / front
					while(_scrollingUp && _itemViewList.Last().transform.localPosition.y > _scrollView.Bottom + _minimumSpawn) {
						if(_lastDataIndex <= _itemDataList.Count - 1) {
							bool success = AddItemBack();
							if(!success) {
								break;
							}
						} else {
							break;
						}
					}
				} else {
					//remove all items that are too high or too low
					while(_scrollingUp && _itemViewList.Last().transform.localPosition.x > _scrollView.Right + _maximumLimit) {
						// Horizontally, moving toward positive x trims the rightmost views and
						// fills in before the first. Moving toward negative x trims on the left
						// and adds after the last.
						RemoveItem(_itemViewList.Last());
						_lastDataIndex = (_itemDataList.Count + _lastDataIndex - 1) % _itemDataList.Count;
					}

					//if item is within bounds and has suitable index, add one back / front
					while(!_scrollingUp && _itemViewList.Last().transform.localPosition.x < _scrollView.Right + _maximumSpawn) {
						if(_lastDataIndex <= _itemDataList.Count - 1) {
							bool success = AddItemBack();
							if(!success) {
								break;
							}
						} else {
							
						}
					}
					
					while(!_scrollingUp && _itemViewList.First().transform.localPosition.x < _scrollView.Left + _minimumLimit) {
						RemoveItem(_itemViewList.First());
						_firstDataIndex = (_firstDataIndex + 1) % _itemDataList.Count;
					}
					
					//if item is within bounds and has suitable index, add one back / front
					while(_scrollingUp && _itemViewList.First().transform.localPosition.x > _scrollView.Left + _minimumSpawn) {
						if(_firstDataIndex >= 0) {
							bool success = AddItemFront();
							if(!success) {
								break;
							}
						} else {
							
						}
					}
				}


				// Deceleration applies only after release; while a finger is down, the swipe
				// handler sets the speed instead.
				if(!_startedTouchingInside && _scrolling) {
					_speed -= _deceleration * Time.deltaTime;
				}
				
				// During a snap, gaps are expected, so the check is skipped to let the tween
				// finish.
				if(!_isSnappingToStartOrEnd) {
					Vector4 first = _itemViewList.First().gameObject.GetDataRect();
					Vector4 last = _itemViewList.Last().gameObject.GetDataRect();
					_shouldSnapToStartOrEnd = false;
					if(_verticalScrollView) {
						// A first view whose top lies below the world top edge leaves a gap at the
						// start, so motion stops and a snap is requested. A last view whose bottom
						// lies above the bottom edge does the same at the end.
						if(first.y < gameObject.transform.position.y + _scrollView.Top) {
							_speed = 0f;
							_shouldSnapToStartOrEnd = true;
						}
					} 
					if(!_verticalScrollView) {
						if(first.x > gameObject.transform.position.x + _scrollView.Left) {
							_speed = 0f;
							_shouldSnapToStartOrEnd = true;
						}
					}
					if(_verticalScrollView) {
						if(last.w > gameObject.transform.position.y + _scrollView.Bottom) {
							_speed = 0f;
							_shouldSnapToStartOrEnd = true;
						}
					} 
					if(!_verticalScrollView) {
						if(last.z < gameObject.transform.position.x + _scrollView.Right) {
							_speed = 0f;
							_shouldSnapToStartOrEnd = true;
						}
					}
				}
			}

			// Starts only when nothing moves and no finger is down. It starts once per request,
			// because _isSnappingToStartOrEnd is set before tweening.
			if(!_scrolling && !_userIsScrolling && _speed == 0f && _shouldSnapToStartOrEnd && !_isSnappingToStartOrEnd) {
				Vector4 first = _itemViewList.First().gameObject.GetDataRect();
				Vector4 last = _itemViewList.Last().gameObject.GetDataRect();
				_isSnappingToStartOrEnd = true;
				iTween.Stop(_itemContainer);
				if(_verticalScrollView) {
					if(first.y < gameObject.transform.position.y + _scrollView.Top || 
					   (disableBecauseTooFewElements && _snapFirstElementIfTooFewElements && last.w > gameObject.transform.position.y + _scrollView.Bottom)) { //if first is too high
						// _scrollingUp follows the tween's direction, so the recycle loops fill
						// the side being uncovered.
						_scrollingUp = true;
						// Moves the content up so the first view's top lands 0.001 above the edge,
						// which keeps the edge check from finding a gap again. Example: edge at 5
						// and first top at 4.2 give a move of 0.801.
						float amountToMoveDown = gameObject.transform.position.y + _scrollView.Top - first.y + 0.001f;		
						iTween.MoveBy(_itemContainer,
						              iTween.Hash("y", amountToMoveDown,
						                "time", 1f,
										"islocal", true,
										"easetype", iTween.EaseType.easeOutBounce,
										"onupdatetarget", this.gameObject,//to avoid re-enabling disabled objects
										"onupdate", "OnSnapToStartOrEndUpdate",
										"oncompletetarget", this.gameObject,//to avoid re-enabling disabled objects
										"oncomplete", "OnSnapToStartOrEndComplete"
						   )
						   );	
		
					} else if(last.w > gameObject.transform.position.y + _scrollView.Bottom) { //if last is too low
						_scrollingUp = false;
						// A negative amount moves the content down until the last view's bottom
						// sits 0.001 below the edge. Example: edge at -5 and last bottom at -3
						// give -2.001.
						float amountToMoveDown = gameObject.transform.position.y + _scrollView.Bottom - last.w - 0.001f;		
						iTween.MoveBy(_itemContainer,
						              iTween.Hash("y", amountToMoveDown,
						                "time", 1f,
										"islocal", true,
										"easetype", iTween.EaseType.easeOutBounce,
										"onupdatetarget", this.gameObject,//to avoid re-enabling disabled objects
										"onupdate", "OnSnapToStartOrEndUpdate",
										"oncompletetarget", this.gameObject,//to avoid re-enabling disabled objects
										"oncomplete", "OnSnapToStartOrEndComplete"
						   )
						   );	
					} 
				}	
				if(!_verticalScrollView) {
					if(first.x > gameObject.transform.position.x + _scrollView.Left ||
					   (disableBecauseTooFewElements && _snapFirstElementIfTooFewElements && last.z < gameObject.transform.position.x + _scrollView.Right)) { //if first is too high
						_scrollingUp = false;
						// A gap on the left moves the content toward negative x, until the first
						// view's left edge lies 0.001 past Left. The branch below moves toward
						// positive x until the last view's right edge passes Right by 0.001.
						float amountToMoveDown = gameObject.transform.position.x + _scrollView.Left - first.x - 0.001f;		
						iTween.MoveBy(_itemContainer,
						              iTween.Hash("x", amountToMoveDown,
						                "time", 1f,
										"islocal", true,
										"easetype", iTween.EaseType.easeOutBounce,
										"onupdatetarget", this.gameObject,//to avoid re-enabling disabled objects
										"onupdate", "OnSnapToStartOrEndUpdate",
										"oncompletetarget", this.gameObject,//to avoid re-enabling disabled objects
										"oncomplete", "OnSnapToStartOrEndComplete"
						   )
						   );	
					} else if(last.z < gameObject.transform.position.x + _scrollView.Right) { //if last is too low
						_scrollingUp = true;
						float amountToMoveDown = gameObject.transform.position.x + _scrollView.Right - last.z + 0.001f;		
						iTween.MoveBy(_itemContainer,
						              iTween.Hash("x", amountToMoveDown,
						            "time", 1f,
									"islocal", true,
									"easetype", iTween.EaseType.easeOutBounce,
									"onupdatetarget", this.gameObject,//to avoid re-enabling disabled objects
									"onupdate", "OnSnapToStartOrEndUpdate",
									"oncompletetarget", this.gameObject,//to avoid re-enabling disabled objects
									"oncomplete", "OnSnapToStartOrEndComplete"
						   )
						   );
					} 
				}
			}
			
		}
		
		/// <summary>
		/// Final move of the container offset onto the views. It then clears both snap flags so the
		/// edge check runs again.
		/// </summary>
		private void OnSnapToStartOrEndComplete() {
			float x = _itemContainer.transform.localPosition.x;
			float y = _itemContainer.transform.localPosition.y;
			_itemContainer.transform.localPosition = Vector3.zero;
			foreach(ScrollViewItemBase item in _itemViewList) {
				if(_verticalScrollView) {
					item.transform.Translate(0f, y, 0f);
				} else {
					item.transform.Translate(x, 0f, 0f);
				}
			}
			_shouldSnapToStartOrEnd = false;
			_isSnappingToStartOrEnd = false;
		}
		
		/// <summary>
		/// Called by iTween on each tween frame. It moves whatever offset the tween put on the
		/// container onto every view and resets the container to zero, so the views hold all
		/// scrolling. The sign of that offset sets _scrollingUp, so Update's recycle loops work on
		/// the correct ends.
		/// </summary>
		private void OnSnapToStartOrEndUpdate() {
			float x = _itemContainer.transform.localPosition.x;
			float y = _itemContainer.transform.localPosition.y;
			
			_itemContainer.transform.localPosition = Vector3.zero;
			if(_verticalScrollView) {
				_scrollingUp = y > 0f;
			} else {
				_scrollingUp = x > 0f;
			}
			foreach(ScrollViewItemBase item in _itemViewList) {
				if(_verticalScrollView) {
					item.transform.Translate(0f, y, 0f);
				} else {
					item.transform.Translate(x, 0f, 0f);
				}
			}
		}
		#endregion Unity Messages
		
		#region Data -> View
		/// <summary>
		/// Setting true rebuilds the views at once through ReloadCurrentData; setting false only
		/// stores the flag.
		/// </summary>
		public bool RefreshView {
			get {
				return _refreshView;
			}
			set {
				_refreshView = value;
				if(value) {
					ReloadCurrentData();
				}
			}
		}
		
		/// <summary>
		/// Rebuilds every view from _firstDataIndex while keeping the first view where it was, so
		/// the list keeps its scroll position. Motion, touch state and any snap are cancelled
		/// first.
		/// </summary>
		public virtual void ReloadCurrentData() {
			_speed = 0f;
			_startedTouchingInside = false;
			_userIsScrolling = false;
			_shouldSnapToStartOrEnd = false;
			_isSnappingToStartOrEnd = false;

			bool ItemViewNotNull = _itemViewList.Count > 0 && _itemViewList.First() != null && _itemViewList.First().transform != null;
			Vector3 targetPosition = Vector3.zero;
			if(ItemViewNotNull) {
				targetPosition = _itemViewList.First().transform.localPosition;
			}

			//remove all views
			for(int i = _itemViewList.Count - 1; i >= 0; i--) {
				// Walks backward so RemoveAt does not shift entries still to be removed. The views
				// go to the pool and are reused below.
				RemoveItem(i);
			}
			
			// After data removals the old first index may point past the end, so it falls back to
			// 0.
			if(_firstDataIndex >= _itemDataList.Count) {
				_firstDataIndex = 0;
			}
			
			// For first index 0 this gives -1, which AddItemBack advances to 0 unless the list is
			// empty.
			_lastDataIndex = _firstDataIndex - 1;
			for(int i = 0; i < _itemDataList.Count; i++) {
				AddItemBack();
				if(i == 0 && ItemViewNotNull) {
					// AddItemBack anchors the first view at Top, and this moves it to the old
					// first position. Later views anchor to it, so the whole strip keeps its
					// offset.
					_itemViewList.First().transform.localPosition = targetPosition;
				}
				if(_verticalScrollView) {
					if(_itemViewList.Last().transform.localPosition.y < _scrollView.Bottom + _minimumLimit) {
						break;
					}
				}
				if(!_verticalScrollView) {
					if(_itemViewList.Last().transform.localPosition.x > _scrollView.Right + _maximumLimit) {
						break;
					}
				}
			}
			// A small non-zero speed makes the next Update enter its move block, filling gaps near
			// the ends and running the edge check. With _scrollingUp false, it drifts down or
			// left.
			_speed = 0.01f;
			_scrollingUp = false;
		}
		#endregion Data -> View

		#region View Gestures
		/// <summary>
		/// Accepts only touches whose picked object is this one or a child. Such a touch halts
		/// scrolling and any snap tween.
		/// </summary>
		private void HandleOn_TouchStart(Gesture gesture) {
			GameObject go = GeneralUtil.GetFirstPickObject(gesture.position);
			if(go != null) {
				if(go == this.gameObject || go.transform.IsChildOf(transform)) {
					_startedTouchingInside = true;
					_speed = 0f;
					iTween.Stop(_itemContainer);
					_isSnappingToStartOrEnd = false;
					_userIsScrolling = true;
					
				}
			}
		}

		/// <summary>
		/// Clears the touch state for any touch up, wherever it lands, so deceleration and snapping
		/// can resume.
		/// </summary>
		private void HandleOn_TouchUp(Gesture gesture) {
			_startedTouchingInside = false;
			_userIsScrolling = false;
		}

		private void HandleOn_SwipeStart(Gesture gesture) {
			
		}
				
		/// <summary>
		/// Each swipe frame sets the speed to 10, then scales it down by the gap already open at
		/// the content end in the swipe direction. A zero delta counts as down or left.
		/// </summary>
		private void HandleOn_Swipe(Gesture gesture) {
			if(_startedTouchingInside && _itemViewList.Count > 0) {
				if(_verticalScrollView) {
					_speed = 10f;
					_scrollingUp = gesture.deltaPosition.y > 0f;
					if(_scrollingUp) {
						// Example with Height 10: if the last view's bottom is 2.5 above the
						// bottom edge, the factor is 1 - 2.5 / 10 = 0.75 and the speed is 7.5.
						// Mathf.Lerp clamps its factor, so a factor above 1 keeps 10 and a gap of
						// the full height or more gives 0.
						_speed = Mathf.Lerp(0f, _speed, 1 - (_itemViewList.Last().gameObject.GetDataRect().w - (gameObject.transform.position.y + _scrollView.Bottom)) / _scrollView.Height);
					} else {
						_speed = Mathf.Lerp(0f, _speed, 1 - (gameObject.transform.position.y + _scrollView.Top - _itemViewList.First().gameObject.GetDataRect().y) / _scrollView.Height);
					}
				} else {
					_speed = 10f;
					_scrollingUp = gesture.deltaPosition.x > 0f;
					if(_scrollingUp) {
						// Moving right is limited by the gap left of the first view, and moving
						// left by the gap right of the last view.
						_speed = Mathf.Lerp(0f, _speed, 1 - (_itemViewList.First().gameObject.GetDataRect().x - (gameObject.transform.position.x + _scrollView.Left)) / _scrollView.Width);
					} else {
						_speed = Mathf.Lerp(0f, _speed, 1 - (gameObject.transform.position.x + _scrollView.Right - _itemViewList.Last().gameObject.GetDataRect().z) / _scrollView.Width);
					}
				}
			}
		}
		
		private void HandleOn_SwipeEnd(Gesture gesture) {
			
		}
		#endregion View Gestures
		
		protected virtual void OnDrawGizmos() {
			
		}
		
		
		#region Data management
		public virtual bool AddItemData(ScrollViewItemData data) {
			return AddItemData(data, _itemDataList.Count);
		}
		
		/// <summary>
		/// Accepts 0 through count inclusive, where count appends. Anything else returns false and
		/// changes nothing.
		/// </summary>
		public virtual bool AddItemData(ScrollViewItemData data, int index) {
			if(index >= 0 && index <= _itemDataList.Count) {
				_itemDataList.Insert(index, data);
				if(_startPassed) {
					//the shown items keep their data, which now lies one index further
					if(index < _firstDataIndex) _firstDataIndex++;
					if(index <= _lastDataIndex) _lastDataIndex++;
					// Reloads only when the new entry falls inside the shown range or right after
					// it; a wrapped looping range has first greater than last. Example: with first
					// 2 and last 5, inserting at 1 gives first 3, last 6 and no reload. Inserting
					// at 4 gives last 6 and a reload.
					if((index >= _firstDataIndex && index <= _lastDataIndex + 1) || 
					   (_firstDataIndex > _lastDataIndex && (index >= _firstDataIndex || index <= _lastDataIndex + 1))) {
						ReloadCurrentData();
					}
				}
				return true;
			}
			return false;
		}
		
		public virtual bool RemoveItemData(ScrollViewItemData data) {
			// IndexOf returns -1 for absent data, which the index overload rejects. With
			// duplicates, the first equal entry is removed.
			return RemoveItemData(_itemDataList.IndexOf(data));
		}
		
		public virtual bool RemoveItemData(int index) {
			if(index >= 0 && index < _itemDataList.Count) {
				_itemDataList.RemoveAt(index);
				if(_startPassed) {
					//the shown items keep their data, which now lies one index nearer
					if(index < _firstDataIndex) _firstDataIndex--;
					if(index <= _lastDataIndex) _lastDataIndex--;
					// Example: with first 2 and last 5, removing 0 gives first 1, last 4 and no
					// reload. Removing 3 gives last 4, and since 3 lies in 2..5 the views reload.
					if((index >= _firstDataIndex && index <= _lastDataIndex + 1) || 
					   (_firstDataIndex > _lastDataIndex && (index >= _firstDataIndex || index <= _lastDataIndex + 1))) {
						ReloadCurrentData();
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reloads even before Start. The reload pools every view, and Update then returns early
		/// because no views remain.
		/// </summary>
		public virtual void RemoveAllItemData() {
			_itemDataList.Clear();
			ReloadCurrentData();
		}

		/// <summary>
		/// Removes every data entry whose runtime type is T, back to front so the remaining indices
		/// stay valid. Setting RefreshView to true at the end runs ReloadCurrentData.
		/// </summary>
		public virtual void ClearItemViews<T>() {
			RefreshView = false;
			for(int i = ItemDataCount - 1; i >= 0; i--) {
				if(_itemDataList[i] is T) {
					RemoveItemData(i);
				}
			}
			RefreshView = true;
		}
		
		public int ItemViewCount { get { return _itemViewList.Count; } }
		public int ItemDataCount { get { return _itemDataList.Count; } }
		
		/// <summary>
		/// Steps _firstDataIndex back, wrapping to the last entry when looping, and places a view
		/// for that data before the first view. At data 0 of a non-looping list it returns false
		/// with nothing changed.
		/// </summary>
		public virtual bool AddItemFront() {
			
			//get data
			if(_firstDataIndex == 0) {
				if(_loopScrollView) {
					_firstDataIndex = _itemDataList.Count - 1;
				} else {
					return false;
				}
			}	else {
				// Example: with 5 entries, index 3 gives (5 + 3 - 1) % 5 = 2.
				_firstDataIndex = (_itemDataList.Count + _firstDataIndex - 1) % _itemDataList.Count;
			}
			ScrollViewItemData data = _itemDataList[_firstDataIndex];
			
			//create view
			GameObject viewObject = GetItemFromPool(data.ViewToSpawn.GetType());
			
			// The lookup uses the exact component type of the data's ViewToSpawn; if no pooled
			// view matches, the prefab is instantiated.
			if(viewObject == null) {
				viewObject = Instantiate(data.ViewToSpawn.gameObject) as GameObject;
			}
			viewObject.SetActive(true);	
			
			ScrollViewItemBase view = viewObject.GetComponent<ScrollViewItemBase>();
			view.Data = data;
			viewObject.transform.parent = _itemContainer.transform;

			if(_verticalScrollView) {
				if(_itemViewList.Count > 0 && _itemViewList.First() != null && _itemViewList.First().gameObject != null) {
					// Its lower edge is anchored to the first view's upper edge, raised by
					// _itemOffset. With no views, its lower edge sits on Top.
					viewObject.AnchorTo(new Anchor(TextAnchor.LowerCenter), new OtherAnchor(_itemViewList.First().gameObject, TextAnchor.UpperCenter, new Vector2(0f, _itemOffset)));
				} else {
					viewObject.AnchorTo(new Anchor(TextAnchor.LowerCenter), new Vector3(0f, _scrollView.Top, 0f), transform);
				}
				// Centres the view across the axis and sets z to -0.1, keeping the anchored y.
				viewObject.transform.localPosition = new Vector3(_scrollView.Center.x, viewObject.transform.localPosition.y, -0.1f);
			} else {
				if(_itemViewList.Count > 0 && _itemViewList.First() != null && _itemViewList.First().gameObject != null) {
					viewObject.AnchorTo(new Anchor(TextAnchor.MiddleRight), new OtherAnchor(_itemViewList.First().gameObject, TextAnchor.MiddleLeft, new Vector2(-_itemOffset, 0f)));
				} else {
					viewObject.AnchorTo(new Anchor(TextAnchor.MiddleRight), new Vector3(_scrollView.Left, 0f, 0f), transform);
				}
				viewObject.transform.localPosition = new Vector3(viewObject.transform.localPosition.x, _scrollView.Center.y, -0.1f);
			}

			// Items use the shared material at queue 3002, one above the obscurer quads from
			// Awake.
			if(_createObscurers) {
				ObscurableObjects scrollViewItemObscurer = viewObject.GetComponent<ObscurableObjects>();
				if(scrollViewItemObscurer == null) {
					scrollViewItemObscurer = viewObject.AddComponent<ObscurableObjects>();
				}
				scrollViewItemObscurer.UseSharedMaterial = true;
				scrollViewItemObscurer.RenderQueue = 3002;
				scrollViewItemObscurer.UpdateRenderers();
			}

			_itemViewList.PushFront(view);
			return true;
		}
		
		/// <summary>
		/// Mirrors AddItemFront at the other end. It steps _lastDataIndex forward, wraps to 0 when
		/// looping, and otherwise returns false at the last entry.
		/// </summary>
		public virtual bool AddItemBack() {

			//get data
			if(_lastDataIndex == _itemDataList.Count - 1) {
				if(_loopScrollView) {
					_lastDataIndex = 0;
				} else {
					return false;
				}
			} else {
				_lastDataIndex = (_lastDataIndex + 1) % _itemDataList.Count;
			}
			ScrollViewItemData data = _itemDataList[_lastDataIndex];

			//create view
			GameObject viewObject = GetItemFromPool(data.ViewToSpawn.GetType());

			if(viewObject == null) {
				viewObject = Instantiate(data.ViewToSpawn.gameObject) as GameObject;
			}
			viewObject.SetActive(true);	
			
			ScrollViewItemBase view = viewObject.GetComponent<ScrollViewItemBase>();
			view.Data = data;
			viewObject.transform.parent = _itemContainer.transform;

			if(_verticalScrollView) {
				if(_itemViewList.Count > 0 && _itemViewList.Last() != null && _itemViewList.Last().gameObject != null) {
					// Anchored below the last view and lowered by _itemOffset. With no views, its
					// upper edge sits on Top, which places the first view of a rebuild.
					viewObject.AnchorTo(new Anchor(TextAnchor.UpperCenter), new OtherAnchor(_itemViewList.Last().gameObject, TextAnchor.LowerCenter, new Vector2(0f, -_itemOffset)));
				} else {
					viewObject.AnchorTo(new Anchor(TextAnchor.UpperCenter), new Vector3(0f, _scrollView.Top, 0f), transform);
				}
				viewObject.transform.localPosition = new Vector3(_scrollView.Center.x, viewObject.transform.localPosition.y, -0.1f);
			} else {
				if(_itemViewList.Count > 0 && _itemViewList.Last() != null && _itemViewList.Last().gameObject != null) {
					// Horizontally it goes right of the last view, shifted by _itemOffset. With no
					// views, its left edge sits on Left.
					viewObject.AnchorTo(new Anchor(TextAnchor.MiddleLeft), new OtherAnchor(_itemViewList.Last().gameObject, TextAnchor.MiddleRight, new Vector2(_itemOffset, 0f)));
				} else {
					viewObject.AnchorTo(new Anchor(TextAnchor.MiddleLeft), new Vector3(_scrollView.Left, 0f, 0f), transform);
				}
				viewObject.transform.localPosition = new Vector3(viewObject.transform.localPosition.x, _scrollView.Center.y, -0.1f);
			}

			if(_createObscurers) {
				ObscurableObjects scrollViewItemObscurer = viewObject.GetComponent<ObscurableObjects>();
				if(scrollViewItemObscurer == null) {
					scrollViewItemObscurer = viewObject.AddComponent<ObscurableObjects>();
				}
				scrollViewItemObscurer.UseSharedMaterial = true;
				scrollViewItemObscurer.RenderQueue = 3002;
				scrollViewItemObscurer.UpdateRenderers();
			}


			_itemViewList.PushBack(view);
			return true;
		}
		
		/// <summary>
		/// A view not in the list gives index -1, so nothing happens and false is returned.
		/// </summary>
		protected virtual bool RemoveItem(ScrollViewItemBase item) {
			return RemoveItem(_itemViewList.IndexOf(item));
		}
		
		/// <summary>
		/// Deactivates the view and pools it under the container. Callers update _firstDataIndex or
		/// _lastDataIndex themselves.
		/// </summary>
		protected virtual bool RemoveItem(int index) {
			if(index >= 0 && index < _itemViewList.Count) {
				_itemViewList[index].gameObject.SetActive(false);
				_deadPool.Add(_itemViewList[index]);
				_itemViewList.RemoveAt(index);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Matches the exact runtime type, so a subclass view is not reused for its base type. The
		/// first match leaves the pool; null tells the caller to instantiate.
		/// </summary>
		protected virtual GameObject GetItemFromPool(Type t) {
			int itemIndex = _deadPool.FindIndex( value => value.GetType() == t );
			if(itemIndex >= 0 && itemIndex < _deadPool.Count) {
				GameObject go = _deadPool[itemIndex].gameObject;
				_deadPool.RemoveAt(itemIndex);
				return go;
			}
			return null;
		}
		#endregion Data management
	}
}
