/*
 * A Unity component whose serialized fields, set in the Inspector, hold the code-redeem
 * configuration: an array of RedeemCodeFunction entries, the panel, input and button references, a
 * test flag with a canned response, and two constant endpoint names.
 */
namespace Assets.Scripts.Handlers.LobbyHandlers {
	public class CodeRedeemHandler : UnityEngine.MonoBehaviour {
		[SeparatorAttribute("Data", true)]
		[UnityEngine.SerializeField]
		private RedeemCodeFunction[] redeemCodeFunctions;
		[SeparatorAttribute("UI", true)]
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject loadingPanel;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject codeInputContainer;
		[UnityEngine.SerializeField]
		private TMPro.TMP_InputField codeInputField;
		[UnityEngine.SerializeField]
		private ModularUIButtonHandler reedemButton;
		[UnityEngine.SerializeField]
		private ModularUIButtonHandler closeButton;
		[UnityEngine.SerializeField]
		private ShopConfirmationHandler confirmationHandler;
		[SeparatorAttribute("Testing", true)]
		[UnityEngine.SerializeField]
		private bool isTesting;
		[UnityEngine.SerializeField]
		private global::Objects.RedeemCodeResponse testResponse;
		/// <summary>
		/// Not serialized, so the Inspector never sets it and it starts at 0.
		/// </summary>
		private int maxChests;
		private const string DEFAULT_REDEEM_ENDPOINT = "redeemCodeV2";
		private const string DEFAULT_CHECK_OWNERSHIP_ENDPOINT = "checkRedeemableItemsOwnership";
	}
}
