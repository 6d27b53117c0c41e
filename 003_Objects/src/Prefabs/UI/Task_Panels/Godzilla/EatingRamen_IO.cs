/*
 * Runs an eating panel where the utensil is dragged with the mouse and each Eat call hides the
 * food's current stage image and shows the next one. eatDelay limits Eat to once per 0.1 seconds.
 * Eating past the last stage disables the food collider, plays the finish sound and starts the
 * failure sequence. Disabling the panel resets the food to its first stage.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Godzilla {
	public class EatingRamen_IO : DraggableTaskPanel {
		[System.Serializable]
		public class Food {
			[System.Serializable]
			public class Stage {
				public Image image;

				public void Show() => image.color = Color.white;
				public void Hide() => image.color = new Color(0, 0, 0, 0);
			}

			[SerializeField] public Stage[] stages;
			private int currentStageIndex;

			public int CurrentStageIndex => currentStageIndex;

			public void Initialize() {
				currentStageIndex = 0;
				stages[0].Show();
				for(int i = 1; i < stages.Length; i++)
					stages[i].Hide();
			}

			/// <summary>
			/// With three stages, the third call moves the index to 3 and starts the failure
			/// sequence instead of showing a stage.
			/// </summary>
			public void Eat() {
				stages[currentStageIndex].Hide();
				currentStageIndex++;

				if(currentStageIndex >= stages.Length)
					// Bad Godzilla
					CollisionController.Engine.StartFailureSequence();
				else
					stages[currentStageIndex].Show();
			}
		}

		private float eatDelay;

		[SerializeField] private Image utensil;
		[SerializeField] private Collider2D utensilCollider;
		[SerializeField] private Sprite[] utensilSprites;

		[SerializeField] private Food food;
		[SerializeField] private Collider2D foodCollider;

		[SerializeField] private AudioClip[] slurpSound;
		[SerializeField] private AudioClip finishSound;

		private DraggableItem utensilItem;

		protected override void Awake() => utensilItem = new DraggableItem(Camera);

		protected override void OnEnable() {
			TaskPanelOpenClip = null;

			SoundManager.SpawnForegroundLoopingSound(transform.parent, FaceAction.GetSoundDescriptor('H'));
		}

		private void OnDisable() => food.Initialize();

		private void Update() {
			if(eatDelay > 0) eatDelay -= Time.deltaTime;

			// Normal click & drag for the utensil
			if (Input.GetMouseButtonDown(0)) {
				// Dragging starts only if the collider under the pointer is the utensil's and the
				// utensil is fully opaque.
				if(Physics2D.OverlapPoint(Camera.ScreenToWorldPoint(Input.mousePosition)) == utensilCollider && utensil.color.a == 1)
					utensilItem.StartDragging(utensil);
			}
		}

		public void Eat() {
			if(eatDelay <= 0) {
				food.Eat();

				// Uses the index after food.Eat has advanced it, so the utensil sprite alternates
				// between 0 and 1 with each bite.
				utensil.sprite = utensilSprites[food.CurrentStageIndex % 2];

				if (food.CurrentStageIndex >= food.stages.Length)
					foodCollider.enabled = false;

				SoundManager.SpawnForegroundSound(transform.parent, food.CurrentStageIndex < food.stages.Length ? 
					                                               slurpSound[UnityEngine.Random.Range(0, 2)] : 
					                                   				   finishSound);

				eatDelay = 0.1f;
			}
		}
	}
}
