using System.Collections.Generic;
using Networking;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class DraggableTaskPanel : TaskPanel
{
    public partial class DraggableItem
    {
				internal bool IsDragging;
				internal bool InPlace;
				internal Vector2 Position;
				public RectTransform rect;

				internal GameObject target;
				private readonly DraggableTaskPanel Parent;
				private readonly Vector2 draggingScale;
				private GameObject gameObject;
				private bool hasRigidBody;
				public Rigidbody2D objectRigid;
				private Vector3 MobileOffset;

				internal DraggableItem(DraggableTaskPanel parent, float draggingScale = 1f, Vector3 offset = default)
            {
				Parent = parent;
				this.draggingScale = draggingScale * Vector2.one;
				MobileOffset = offset;
            }

				/// <summary>The item is let go where it was picked up, and is in no place.</summary>
				internal void Reset()
				{
					IsDragging = false;
					InPlace = false;
					ResetToStartPosition();
				}

				/// <summary>
				/// While held (picked up), the place the pointer drags the item to, in its parent's space and kept within
				/// the parent's rect (less the panel's padding); nothing while it is not held.
				/// </summary>
				internal Vector2 Update()
				{
					if (!IsDragging || gameObject == null || rect == null)
						return Vector2.zero;
					Vector3 pointer = PointerPosition() + grabOffset + (GameHandlers.SettingsHandler.controllerType == ControllerType.Mobile ? MobileOffset : Vector3.zero);
					Transform space = rect.parent != null ? rect.parent : rect;
					Position = ClampedDrag(space.InverseTransformPoint(pointer));
					return Position;
				}

				/// <summary>
				/// Picks the item up where the pointer holds it: it is held at the dragging scale (when asked), and its
				/// body, unless ignored, stops while it is held.
				/// </summary>
				internal void PickUp
				(
					GameObject item, bool ignoreBody = false,
					bool updateScale = true
				)
				{
					gameObject = item;
					rect = item.transform as RectTransform;
					heldItem = rect;
					if (rect != null) startPosition ??= rect.anchoredPosition;
					grabOffset = item.transform.position - PointerPosition();
					hasRigidBody = !ignoreBody && item.TryGetComponent(out objectRigid);
					if (hasRigidBody)
					{
						objectRigid.velocity = Vector2.zero;
						objectRigid.simulated = false;
					}
					if (updateScale && draggingScale != Vector2.zero)
						item.transform.localScale = new Vector3(draggingScale.x, draggingScale.y, 1f);
					InPlace = false;
					IsDragging = true;
				}

				/// <summary>Lets go of the item: back to its own scale (when asked), its body moving again.</summary>
				internal void Release(bool updateScale = true)
				{
					IsDragging = false;
					if (hasRigidBody && objectRigid != null)
						objectRigid.simulated = true;
					if (updateScale && gameObject != null)
						gameObject.transform.localScale = Vector3.one;
				}

				/// <summary>Lets go of the item; locked to the target (when it has one), it goes onto it and is in place.</summary>
				internal void Release(GameObject item, bool lockToTarget = false, bool updateScale= true)
				{
					if (lockToTarget && target != null && item != null)
					{
						item.transform.position = target.transform.position;
						InPlace = true;
					}
					Release(updateScale);
				}

				/// <summary>The object the item is to be dropped on.</summary>
				internal void SetTarget(GameObject item)
				{
					target = item;
				}

				/// <summary>The place (in the item's parent's space) kept within the parent's rect, less the panel's padding.</summary>
				protected Vector2 ClampedDrag(Vector2 pos)
				{
					if (rect == null || !(rect.parent is RectTransform area))
						return pos;
					DraggableTaskPanel panel = Parent != null ? Parent : GetComponentInParent<DraggableTaskPanel>();
					float padding = panel != null ? panel.padding : 0f;
					Rect bounds = area.rect;
					return new Vector2(Mathf.Clamp(pos.x, bounds.xMin + padding, Mathf.Max(bounds.xMin + padding, bounds.xMax - padding)),
						Mathf.Clamp(pos.y, bounds.yMin + padding, Mathf.Max(bounds.yMin + padding, bounds.yMax - padding)));
				}

				/// <summary>The item's place in its parent; none while it has no object.</summary>
				public Vector2? LocalPosition() => rect != null ? rect.localPosition : null;
    }
    protected Canvas canvas;
		[SerializeField]
		protected float padding;
		[SerializeField]
		protected RectTransform mainFrame;
		[SerializeField]
		protected GamepadCursor gamepadCursor;
		/// <summary>
		/// Maps each physics child's rigidbody to its gravity scale as authored, so gravity can be
		/// switched off and later restored from the original value.
		/// </summary>
		private Dictionary<Rigidbody2D, float> rigidbodies;
		protected bool skipFirstUpdate;

		protected override void OnEnable()
		{
			mainFrame.gameObject.SetActive(true);
			// Parks the frame far off to the right (x = 2000) each time the panel is enabled, so
			// it starts out of view.
			mainFrame.localPosition = new(2000, 0, 0);
			Debug.Log("OnENable");
			// Marks the next Update as the first after enabling; subclasses reset their objects
			// there and then clear the flag.
			if(!skipFirstUpdate)
				skipFirstUpdate = true;
		}

		protected override void Awake()
		{			
			rigidbodies = new();

			// Add the gravity multiplier to the dictionary
			if(transform.TryFind("Physics Objects", out Transform physicsFrame))
			{
				Transform allPhysicsObjects = physicsFrame;

				for (int i = 0; i < allPhysicsObjects.childCount; i++)
				{
					Debug.Log(allPhysicsObjects.GetChild(i).name);
				}

				for(int i = 0; i < allPhysicsObjects.childCount; i++)
				{
					// Only direct children of "Physics Objects" are scanned; deeper descendants
					// and children without a Rigidbody2D are ignored.
					if(allPhysicsObjects.GetChild(i).TryGetComponent(out Rigidbody2D rigid))
					{
						// Add throws if the same rigidbody is added twice, so Awake must run only
						// once per instance.
						rigidbodies.Add(rigid, rigid.gravityScale);
					}
				}
			}

			UpdateGravityOfAttachedBodies();
		}

		/// <summary>
		/// Mobile players get each body's stored gravity back; every other controller type gets
		/// zero gravity. Call again after the controller type changes.
		/// </summary>
		public void UpdateGravityOfAttachedBodies()
		{
			if (rigidbodies != null)
			{
				foreach (KeyValuePair<Rigidbody2D, float> Entry in rigidbodies)
				{
					Entry.Key.gravityScale = GameHandlers.SettingsHandler
					.controllerType == ControllerType.Mobile
						? Entry.Value
						: 0f;
				}
			}
		}  
}
