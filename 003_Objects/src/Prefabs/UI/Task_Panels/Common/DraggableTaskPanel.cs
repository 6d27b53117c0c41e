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

				internal void Reset() {}

				internal Vector2 Update() => Vector2.zero;

				internal void PickUp
				(
					GameObject item, bool ignoreBody = false,
					bool updateScale = true
				){}

				internal void Release(bool updateScale = true){}

				internal void Release(GameObject item, bool lockToTarget = false, bool updateScale= true) {}

				internal void SetTarget(GameObject item){}

				protected Vector2 ClampedDrag(Vector2 pos) => default;

				public Vector2? LocalPosition() => default;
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
