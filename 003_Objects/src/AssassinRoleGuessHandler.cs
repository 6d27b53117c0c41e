/*
 * Sets up one role choice in the assassin panel. It shows the role's localized name, tints the
 * frame halfway between the role colour and white, and hides the icon. A click reports the role's
 * integer value to the panel's GuessRoleSelected.
 */
using Handlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Handlers.GameHandlers.VotingHandlers;

public class AssassinRoleGuessHandler : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private TMP_Text roleText;
    [SerializeField] private Image roleIcon;
    [SerializeField] private Image roleFrame;
    [SerializeField] private Image highlight;

    public Button Button => button;

    public Image Highlight => highlight;

    public void Initialize(AssassinPanelHandler assassinPanel, RoleType role)
    {
        roleIcon.sprite = role.GetIconSprite();
        roleIcon.gameObject.SetActive(false);

        roleFrame.color = Color.Lerp(role.GetColor(), Color.white, 0.5f);

        roleText.text = role.LocalizedRoleName();

        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => assassinPanel.GuessRoleSelected((int)role));
    }
}
