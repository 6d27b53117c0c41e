/*
 * Holds panel state for guessing an assassin target. It has references for the role container,
 * vote prefab, background, prompt text and gamepad navigation, plus the guess flag, the guessed
 * player and the possible roles.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.VotingHandlers;

public partial class AssassinPanelHandler : MonoBehaviour
{
	public Transform roleContainer;

	public GameObject assassinVotePrefab;

	public Image votingPanelBG;

	public TMP_Text assassinSelectText;

	[SerializeField]
	private GamepadNavHelper gamepadNavHelper;

	public bool isGuessing;

	public string playerGuessed;

	/// <summary>
	/// Starts as null because it has no initializer.
	/// </summary>
	private RoleType[] possibleTargets;
}
