/*
 * Drives one reward card on a flight pass reward track. SetReward takes a reward entry, its pass
 * and its step number, then rebuilds the RewardStep. From that step it sets the claim and
 * get-flight buttons, the lock and grey overlays, and the miles and pass requirement rows, based
 * on three things: whether the pass's level has reached the step, whether the step has loot and is
 * claimed, and whether the pass is purchased. PlayRewardAnimation is a coroutine that reads the
 * rewardStep SetReward stored, picks a prize animation by object name, plays it, then applies the
 * reached-level button states. GetGamepadElements builds the ordered list of navigable elements
 * for the card, adding selectable objects under the card when none exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class BattlePassRewardHandler : MonoBehaviour {

	[Header("Card")]
	[SerializeField] private GameObject rewardObj;
	[SerializeField] private TMPro.TMP_Text rewardTypeText;
	[SerializeField] private GachaCardHandler rewardCard;
	/// <summary>
	/// Rebuilt by each SetReward call. PlayRewardAnimation and GetClawMachinePrizeAnimation read
	/// its lootId, isClaimed, rewardType, giftType and cardId, so SetReward must run before the
	/// animation.
	/// </summary>
	[SerializeField] private global::BattlePassPanelHandler.RewardStep rewardStep;
	[SerializeField] private GameObject greyImage;
	[SerializeField] private GameObject lockedIcon;
	[SerializeField] private Button showSelectedButton;

    [Header("Claim UI")]
    [SerializeField] private UnityEngine.UI.Button claimButton;
    [SerializeField] private ModularUIButtonHandler claimModularButton;
    [SerializeField] private GameObject claimedCheckmark;
	[SerializeField] private global::ModularUIButtonHandler getFlightButtonModular;
	[SerializeField] private UnityEngine.UI.Button getFlightButton;

	[Header("Requirements")]
	[SerializeField] private TMPro.TMP_Text requiredMilesRequirement;
	[SerializeField] private GameObject requiredMilesCheckmark;
	[SerializeField] private TMPro.TMP_Text requiredPassRequirement;
	[SerializeField] private GameObject requiredPassCheckmark;
	
	[Header("Prize Animations")]
	[SerializeField] private Animator animator;
	/// <summary>
	/// Searched by lower-cased GameObject name substring in GetClawMachinePrizeAnimation, so array
	/// order decides which of two matching names wins; PlayRewardAnimation hides every entry before
	/// showing the chosen one.
	/// </summary>
	[SerializeField] private global::ClawMachinePanelHandler.ClawMachinePrizeAnimation[] animationObjs;

	[Header("Gamepad")]
	[SerializeField] private bool isSelectedRewardObj;
	[SerializeField] private Image gamepadHighlight;

	private global::BattlePassPanelHandler master;

	/// <summary>
	/// Null until the first SetReward call, which stores the reward entry it was given.
	/// </summary>
	private KeyValuePair<string, FlightPassReward>? cachedReward;
	public KeyValuePair<string, FlightPassReward>? CachedReward => cachedReward;

	public void SetMaster(global::BattlePassPanelHandler handler){
		master = handler;
	}

	public void SetReward(KeyValuePair<string, FlightPassReward> reward, FlightPass pass, int step) {
		cachedReward = reward;
		rewardStep = new BattlePassPanelHandler.RewardStep(reward, pass, step);

		// A step counts as reached when the level computed from the pass's miles is at least the
		// step number. A reached step with no loot id enables both the claim and get-flight
		// buttons; with a loot id the get-flight button is off and the claim button follows
		// isClaimed.
		if(Utilities.Utilities.GetLevel(pass.Miles) >= step){
			if(rewardStep.lootId == null){
				getFlightButtonModular.SetButtonInteractable(true);
				getFlightButtonModular.SetAvailableGamepadButton(true);

				getFlightButton.interactable = true;
				claimButton.interactable = true;
				claimModularButton.SetButtonInteractable(true);
				claimModularButton.SetAvailableGamepadButton(true);
			}else{
				if(rewardStep.isClaimed){
					getFlightButtonModular.SetButtonInteractable(false);
					getFlightButtonModular.SetAvailableGamepadButton(false);

					getFlightButton.interactable = false;
					claimButton.interactable = false;
					claimModularButton.SetButtonInteractable(false);
					claimModularButton.SetAvailableGamepadButton(false);

					// A claimed reward shows the card statically and opens the claimed checkmark,
					// while every button is disabled.
					rewardObj.GetComponent<DotweenInterfaceController>().OpenUIStatic();
					claimedCheckmark.GetComponent<DotweenInterfaceController>().OpenUI(0.1f);
				}else{
					getFlightButtonModular.SetButtonInteractable(false);
					getFlightButtonModular.SetAvailableGamepadButton(false);

					getFlightButton.interactable = false;
					claimButton.interactable = true;
					claimModularButton.SetButtonInteractable(true);
					claimModularButton.SetAvailableGamepadButton(true);
					rewardObj.GetComponent<DotweenInterfaceController>().OpenUIStatic();
				}
				lockedIcon.SetActive(false);
				greyImage.SetActive(false);
				showSelectedButton.interactable = true;
			}
		}else{
			// Unreached step: the get-flight button stays usable, claiming is blocked, and the
			// card is locked and greyed.
			getFlightButtonModular.SetButtonInteractable(true);
			getFlightButtonModular.SetAvailableGamepadButton(true);

			getFlightButton.interactable = true;

			claimButton.interactable = false;
			claimModularButton.SetButtonInteractable(false);
			claimModularButton.SetAvailableGamepadButton(false);

			lockedIcon.SetActive(true);
			greyImage.SetActive(true);
			showSelectedButton.interactable = false;
		}
		// Same reached test as above, repeated to fill the miles row. Example: AchievementReq
		// 12000 and Miles 9500 give the text (Miles Req: <b>2500</b>) and hide the reward object.
		if(Utilities.Utilities.GetLevel(pass.Miles) < step) {
			SetRewardActive(false);

			int diff = reward.Value.AchievementReq - pass.Miles;
			requiredMilesRequirement.text = $"(Miles Req: <b>{diff}</b>)";
			requiredMilesRequirement.gameObject.SetActive(true);

			requiredMilesCheckmark.SetActive(false);
		}
		else {
			requiredMilesRequirement.gameObject.SetActive(false);

			requiredMilesCheckmark.SetActive(true);
		}

		// Runs last, so for an unpurchased pass with an upsell step it turns the grey overlay back
		// on and hides the reward even when the level branch above cleared them.
		if(!pass.Purchased) {
			if(rewardStep.requiresUpsell) {
				requiredPassCheckmark.SetActive(false);
				requiredPassRequirement.gameObject.SetActive(true);
				greyImage.SetActive(true);

				SetRewardActive(false);
			}
			else {
				requiredPassCheckmark.SetActive(true);
				requiredPassRequirement.gameObject.SetActive(false);
			}
		}
		else {
			requiredPassRequirement.gameObject.SetActive(false);

			requiredPassCheckmark.SetActive(true);
		}
	}

	/// <summary>
	/// Must be run as a coroutine; it waits about 2.5 seconds in total (0.5, 1 and 1) before the
	/// buttons are set. Unlike SetReward it does not test the level, so it treats the step as
	/// reached.
	/// </summary>
	public IEnumerator PlayRewardAnimation() {
		yield return new WaitForSeconds(0.5f);

		// rewardType indexes the prize type table, and the resulting name drives the animation
		// lookup.
		string type = craftingtonic.prizemachine.PRIZE_TYPES_VALUES[rewardStep.rewardType];
		ClawMachinePanelHandler.ClawMachinePrizeAnimation animation = GetClawMachinePrizeAnimation(type);

		Array.ForEach(animationObjs, anim => anim.gameObject.SetActive(false));
		animation.gameObject.SetActive(true);
		SetRewardActive(true);
		animator.speed = 1;
		yield return new WaitForSeconds(1);
		animation.animator.Play("PrizesAnimation");
		animation.animator.speed = 2;
		yield return new WaitForSeconds(1);
		animation.gameObject.SetActive(false);

		// Same states as SetReward's reached-level branch, but gamepad availability is set through
		// gamepadSelectable instead of SetAvailableGamepadButton.
		if(rewardStep.lootId == null){
			getFlightButtonModular.SetButtonInteractable(true);
			getFlightButtonModular.gamepadSelectable = true;

			getFlightButton.interactable = true;
			claimButton.interactable = true;
			claimModularButton.SetButtonInteractable(true);
			claimModularButton.gamepadSelectable = true;
		} else {
			if(rewardStep.isClaimed){
				getFlightButtonModular.SetButtonInteractable(false);
				getFlightButtonModular.gamepadSelectable = false;

				getFlightButton.interactable = false;
				claimButton.interactable = false;
				claimModularButton.SetButtonInteractable(false);
				claimModularButton.gamepadSelectable = false;
				rewardObj.GetComponent<DotweenInterfaceController>().OpenUIStatic();
				claimedCheckmark.GetComponent<DotweenInterfaceController>().OpenUI(0.2f);
			}else{
				getFlightButtonModular.SetButtonInteractable(false);
				getFlightButtonModular.gamepadSelectable = false;

				getFlightButton.interactable = false;
				claimButton.interactable = true;
				claimModularButton.SetButtonInteractable(true);
				claimModularButton.gamepadSelectable = true;
				rewardObj.GetComponent<DotweenInterfaceController>().OpenUIStatic();
			}
			lockedIcon.SetActive(false);
			greyImage.SetActive(false);
			showSelectedButton.interactable = true;
		}
	}

	/// <summary>
	/// Turns off the SpriteRenderer on each child of the animator's transform that IterateChildren
	/// visits; children without one are skipped.
	/// </summary>
	private void DisableAllAnimationSprites(){
		GameHelper.IterateChildren(animator.transform, child => {
			SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
			if(sprite) sprite.enabled = false;
		});
	}

	/// <summary>
	/// Maps a prize type, plus the step's gift type or card id, to an animation object by
	/// lower-cased name substring. Each lookup uses First, so it throws when no name matches.
	/// Because jack-waldo-flip also contains waldo-flip, a waldo reward-box gift returns whichever
	/// of those two objects comes first in animationObjs.
	/// </summary>
	private global::ClawMachinePanelHandler.ClawMachinePrizeAnimation GetClawMachinePrizeAnimation(string type) {
		if(type.ToLower() == "jack") {
			if(rewardStep.giftType == craftingtonic.prizemachine.CARD_GIFT_TYPE) {
				return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains("card-flip"));
			}
			else {
				return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains("jack-flash"));
			}
		}
		else if(type.ToLower() == "waldo") {
			if(rewardStep.giftType == craftingtonic.prizemachine.CARD_GIFT_TYPE) {
				return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains("jack-waldo-flip"));
			}
			if(rewardStep.giftType == craftingtonic.prizemachine.REWARD_BOX_GIFT_TYPE) {
				return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains("waldo-flip"));
			}
			return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains("waldo-lomadina"));
		}
		else if(type.ToLower() == "card"){
			// Card rewards choose by card id: ids containing jack or thief get jack-flash, ids
			// containing waldo get jack-waldo-flip, and all others get waldo-lomadina. The jack
			// test runs first, so an id holding both jack and waldo gets jack-flash.
			if(rewardStep.cardId.ContainsCaseInsensitive("jack") || rewardStep.cardId.ContainsCaseInsensitive("thief")) {
				return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains("jack-flash"));
			}
			if(rewardStep.cardId.ContainsCaseInsensitive("waldo")) {
				return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains("jack-waldo-flip"));
			}
			return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains("waldo-lomadina"));
		}

		// Any other type is matched directly against object names, case-insensitively.
		return animationObjs.First(anim => anim.gameObject.name.ToLower().Contains(type.ToLower()));
	}

	public void SetRewardActive(bool active){
		rewardObj.SetActive(active);
	}

	/// <summary>
	/// Uses activeSelf, so it reports the reward object's own flag even when a parent is inactive.
	/// </summary>
	public bool IsShowing() {
		return rewardObj.activeSelf;
	}

	private void ResetCard() {
		rewardCard.UnflipCard();

		// The first search includes inactive children and the second only active ones. Destroy
		// takes effect at the end of the frame, so both searches may find the same object.
		GamepadNavigationGridElement element = rewardCard.GetComponentInChildren<GamepadNavigationGridElement>(true);
		if(element){
			Destroy(element.gameObject);
		}
		GamepadNavigationGridElement element2 = rewardCard.GetComponentInChildren<GamepadNavigationGridElement>();
		if(element2){
			Destroy(element2.gameObject);
		}

	}

	/// <summary>
	/// Makes sure the card has navigable elements, creating Card Selectable objects at the card's
	/// origin with unit scale when a search finds none, then returns four entries. When exactly one
	/// active element exists, both searches return it, so it appears twice in the list.
	/// </summary>
	public List<GamepadNavigationGridElement> GetGamepadElements(){
		GamepadNavigationGridElement element = rewardCard.GetComponentInChildren<GamepadNavigationGridElement>(true);
		GamepadNavigationGridElement element2 = rewardCard.GetComponentInChildren<GamepadNavigationGridElement>();

		if(!element){
			GamepadNavigationGridElement newElement = new GameObject("Card Selectable").AddComponent<GamepadNavigationGridElement>();
			newElement.transform.SetParent(rewardCard.transform);
			newElement.transform.localPosition = Vector3.zero;
			newElement.transform.localScale = Vector3.one;
			element = newElement;
		}
		if(!element2){
			GamepadNavigationGridElement newElement = new GameObject("Card Selectable2").AddComponent<GamepadNavigationGridElement>();
			newElement.transform.SetParent(rewardCard.transform);
			newElement.transform.localPosition = Vector3.zero;
			newElement.transform.localScale = Vector3.one;
			element2 = newElement;
		}

		List<GamepadNavigationGridElement> output = new List<GamepadNavigationGridElement>();
		if(isSelectedRewardObj){
			output.Add(claimModularButton.GetComponent<GamepadNavigationGridElement>());
			output.Add(rewardObj.GetComponentInChildren<GamepadNavigationGridElement>());
			output.Add(element);
			output.Add(element2);
			
		}else{
			output.Add(rewardObj.GetComponentInChildren<GamepadNavigationGridElement>());
			output.Add(element);
			output.Add(element2);
			output.Add(claimModularButton.GetComponent<GamepadNavigationGridElement>());
		}
		return output;
	}

}
