/*
 * Runs a garbage-chute task panel. Pulling the lever starts its animation and lights the LED.
 * While the lever animator runs, IsLeverDown arms the chute, starts the wind and opens the door. A
 * press then sets buttonHeld, and FixedUpdate slides the chute button right until it passes 60% of
 * the screen width, where it snaps home. Trash pieces flagged as falling that enter the trigger
 * are hidden and counted, and twenty finishes the task. Awake records each piece's start position
 * so that every OnEnable can put the pile back.
 */
using Managers.GameManagers;
using Handlers.GameHandlers.PlayerHandlers;
using static Prefabs.UI.Task_Panels.Common.TaskPanelRepository;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using type = Game.type;

namespace Prefabs.UI.Task_Panels
{
	public class GarbageChute : TaskPanel
	{
		[SerializeField] private GameObject chute;
		[SerializeField] private GameObject lever;
		[SerializeField] private GameObject door;
		[SerializeField] private GameObject trash;
		[SerializeField] private PhysicsMaterial2D bounceMat;
		[SerializeField] private Image lighting;
		[SerializeField] private Sprite[] leds;
		[SerializeField] private AudioClip[] sfx;
		[SerializeField] private TextMeshProUGUI displayText;
		[SerializeField] private GameObject wind;

		[SerializeField] private GameObject trashPrefab;
		
		
		private AudioSource audioPlayerChute;
		private Rigidbody2D[] trashPile;
		private int trashCount;
		
		private Button chuteButton;
		private Animator leverAnimator;
		private Animator windAnimator;
		private bool leverActivated;
		private bool buttonHeld;
		/// <summary>
		/// The anchored position the chute button snaps back to once it has slid far enough.
		/// </summary>
		Vector2 homePosVector;
		/// <summary>
		/// Filled in Awake in the order GetComponentsInChildren returns the pieces. OnEnable
		/// indexes it in that same order, so the set of trash children must not change between the
		/// two calls.
		/// </summary>
		private Vector3[] trashStartPositions;

		
		protected override void Awake()
		{
			base.Awake();
			controller = GameManager.FindPlayerWithLocalController();
			chuteButton = chute.GetComponent<Button>();
			
			Button releaseButton = chute.GetComponent<Button>();
			ColorBlock newColor = releaseButton.colors;
			
			// Colours are written to a copy of the ColorBlock, which is then assigned back to the
			// button.
			newColor.normalColor = new Color(1f, 30f/255f, 80f/255f, 1f);
			newColor.pressedColor = new Color(1f, 196f/255f, 211f/255f, 1f);
			chute.GetComponent<Button>().colors = newColor;
			
			// includeInactive is true, so pieces hidden after landing are still found and get a
			// start position.
			TrashFalling[] pieces = trash.GetComponentsInChildren<TrashFalling>(true);
			trashStartPositions = new Vector3[pieces.Length];
			for (int i = 0; i < pieces.Length; i++)
			{
				trashStartPositions[i] = pieces[i].transform.localPosition;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			homePosVector = new Vector2(-126f,14f);
			trashPile = new Rigidbody2D[20];
			leverAnimator = lever.GetComponent<Animator>();
			
			trashCount = 0;
			// With no controller, the analytics and aura steps are skipped, but the reset below
			// still runs.
			if (controller)
			{
				if (GameManager.gameType == type.party)
				{
					if (controller.isMainPlayer)
					{
						GameManager.instance.mGameAnalytics.СompleteTask(TaskType.TASK_TYPE_GARBAGE_CHUTE);
					}
                
					ActiveAuraIcon.SetActive(false);

					controller.SetDefaultAuraColor();
				}
			}

			leverAnimator.enabled = false;
			windAnimator = wind.GetComponent<Animator>();
			windAnimator.enabled = false;
			trash.transform.position = new Vector2(0f, -1.23f);
			displayText.text = "0";
			Cursor.visible = false;
			// Clears the falling flag before any drop, so nothing counts until EmptyTrash sets it
			// again.
			foreach (TrashFalling trashy in trashPrefab.GetComponents<TrashFalling>())
			{
				trashy.isFalling = false;
			}
			TrashFalling[] trashPieces = trash.GetComponentsInChildren<TrashFalling>(true);
			// Each piece is returned to its recorded spot and shown again, so a reopened panel
			// starts with a full pile.
			for (int i = 0; i < trashPieces.Length; i++)
			{
				trashPieces[i].isFalling = false;
				trashPieces[i].transform.localPosition = trashStartPositions[i];
				trashPieces[i].gameObject.SetActive(true);
			}
			trash.SetActive(true);

		}
		void FixedUpdate()
		{
			// The button moves 2 units per physics step. On a 1920-pixel-wide screen it stops at x
			// = 1152, then returns to homePosVector and clears buttonHeld.
			if(buttonHeld){
				if(chuteButton.transform.position.x < Screen.width * 0.6f){
					chuteButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(
						chuteButton.GetComponent<RectTransform>().anchoredPosition.x + 2
					,-28);
				}
				else
				{
					chuteButton.GetComponent<RectTransform>().anchoredPosition = homePosVector;
					buttonHeld = false;
				}

				if(chuteButton.transform.position.x > Screen.width * 0.6f){ // close chute
					StartCoroutine(FadeOutVolume(audioPlayerChute));
					CloseChute();
				}
			}
		}

		public void OpenChute()
		{
			// Only armed after IsLeverDown, and no method here disarms it again. Disabling the
			// button blocks further clicks while it slides.
			if(leverActivated){
				buttonHeld = true;
				chute.GetComponent<Image>().color = new Color(219f/255f, 146f/255f, 1f);
				chuteButton.enabled = false;
				StartCoroutine(FadeInVolume(audioPlayerChute));
			}	
		}

		public void CloseChute()
		{
			chute.GetComponent<Image>().color = new Color(1f, .89f, .54f);

			AudioSource audPlayer2 = SFX.AddAudioSource(chute, sfx[0], 1f, 1f, false, true, 2, true); // prevent audio clipping during start of SFX
			chuteButton.enabled = true;
			StartCoroutine(FadeOutVolume(audioPlayerChute));
			if (controller.isMainPlayer) {
				GameManager.instance.mGameAnalytics.StartTask(TaskType.TASK_TYPE_GARBAGE_CHUTE);
			}
		}

		public void PullLeverDown(){
			leverAnimator.enabled = true;
			// The leds array needs at least two sprites: index 1 while pulled, index 0 on release.
			lighting.sprite = leds[1];
		}
		public void ReleaseLever(){
			leverAnimator.enabled = false;
			lighting.sprite = leds[0];
		}

		public void IsLeverDown(){
			// Takes effect only between PullLeverDown and ReleaseLever, while the lever animator
			// is enabled.
			if(leverAnimator.enabled == true){
				// lever setting true
				leverActivated = true;
				windAnimator.enabled = true;
				// opens up trash case and shows trash
				door.SetActive(true);
			}

		}
		void OnTriggerEnter2D(Collider2D thing){
			// GameObject.Find looks up an active object by name, so each trash piece needs a
			// unique name for the right one to be checked and hidden.
			if(GameObject.Find(thing.name).layer == 15){ // 15 = trash
				if(GameObject.Find(thing.name).GetComponent<TrashFalling>().isFalling){
					AudioSource.PlayClipAtPoint(sfx[0], Camera.main.transform.position, 1f);
					GameObject.Find(thing.name).SetActive(false);
					trashCount++;
					displayText.text = trashCount.ToString();
					// The count resets only in OnEnable, so the task finishes on exactly the
					// twentieth counted piece.
					if(trashCount == 20){
						// turn on trash finished trash icon
						StartCoroutine(Done());
					}
				}
			}
		}

		

		void EmptyTrash(){ // triggered by animation event
			// Only pieces flagged here as falling are counted by the trigger.
			foreach (TrashFalling trashy in trashPrefab.GetComponents<TrashFalling>())
			{
				trashy.isFalling = true;
			}
		}
		/// <summary>
		/// Waits 0.5 s, then for 0.75 s moves the volume toward 0 at 1 per second. A source at full
		/// volume ends near 0.25.
		/// </summary>
		private IEnumerator FadeOutVolume(AudioSource a)
		{
			yield return new WaitForSeconds(0.5f);

			float currentTime = 0.75f;

			while( currentTime > 0f )
			{
				a.volume = Mathf.MoveTowards(a.volume, 0f, Time.deltaTime );

				currentTime -= Time.deltaTime;
				yield return null;
			}
			yield break;
		}
		
		/// <summary>
		/// After the same 0.5 s delay, the volume rises at 0.2 per second for 0.75 s, which is
		/// about 0.15 in total, for example from 0 to 0.15.
		/// </summary>
		private IEnumerator FadeInVolume(AudioSource a)
		{
			yield return new WaitForSeconds(0.5f);

			float currentTime = 0.75f;

			while( currentTime > 0f )
			{
				a.volume = Mathf.MoveTowards(a.volume, 1f, 0.2f * Time.deltaTime );

				currentTime -= Time.deltaTime;
				yield return null;
			}
			yield break;
		}

		void OnDisable(){ // Needs to be OnDisable because there's no OnClose animation.
			// cursor back to normal
			Cursor.visible = true;
			FadeOutVolume(audioPlayerChute);

			// stop both spin animations
			leverAnimator.enabled = false;
			windAnimator.enabled = false;

			// The completion notice goes out only when the panel closes after the task is done,
			// and only from the main player.
			if (isDone) 
			{
				if (controller.isMainPlayer) {
					GameManager.instance.mGameAnalytics.СompleteTask(TaskType.TASK_TYPE_GARBAGE_CHUTE);
					NotificationManager.Singleton.PostNotification("Task" + numberInList + "Done");
					StopHighlight();
				}
			}
		}
	}
}
