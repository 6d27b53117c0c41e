/*
 * Drives one role button in the draft grid. GenerateRole paints it from the colour library for the
 * role in role, sets its icon and label, and wires its click to DraftPanelHandler.Choose.
 */
using Objects.PlayerRoles;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers
{
    public class DraftRoleHandler : MonoBehaviour
    {
        public Button button;
        public Image fill;
        public Image inner;
        public Image border;
        public Image bgHighlight;
        public Image gamepadHighlight;
        public Image icon;
        public TextMeshProUGUI name;
        public RoleColorButtonLibrary colorLibrary;

        [System.NonSerialized]
        public RoleType role;
        Color orgColor;
        public void GenerateRole(bool canSelect)
        {
            button.enabled = true;

            var roleObject = DraftRoomStuff.Roles[role];

            SetRoleColor();
            var color = colorLibrary.roleLibrary[this.role].innerColor;
            // The inner colour gets alpha 255, while the icon keeps the library colour as it is.
            inner.color = new Color32((byte)(color.r * 255), (byte)(color.g * 255), (byte)(color.b * 255), 255);

            // Non-master clients see the random sprite in place of the ARTHUR icon; every other
            // role loads from Resources under Images/Roles by role name.
            icon.sprite = PhotonNetwork.IsMasterClient || this.role != RoleType.ARTHUR ? 
                Resources.Load<Sprite>("Images/Roles/" + this.role ) : DraftPanelHandler.Instance.randomSprite;
            icon.color = color;
            // The label is shrunk to size 24 unless the local player chose randomly.
            name.text = DraftPanelHandler.Instance.iChoseRandom ? 
                LocalizationLanguageHandler.GetLocalizedString($"roleData_{this.role}_name") : 
                "<size=24>" + LocalizationLanguageHandler.GetLocalizedString($"roleData_{this.role}_name") + "</size>";

            // Clearing listeners first keeps a single click handler however often the button is
            // regenerated.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => RoleClicked(roleObject, role));
        }

        public void SetRoleColor()
        {
            var colorOrg = colorLibrary.roleLibrary[this.role];
            var color = colorOrg.fillColor;
            fill.color = new Color32((byte)(color.r * 255), (byte)(color.g * 255), (byte)(color.b * 255), 255);
            color = colorOrg.borderColor;
            border.color = new Color32((byte)(color.r * 255), (byte)(color.g * 255), (byte)(color.b * 255), 255);
        }

        public void RoleClicked(GGDRole ggdRole, RoleType type)
        {
            // From the button's own listener type equals role, so the pick is final unless the
            // confirmation panel is active; only the master client passes as on team.
            DraftPanelHandler.Instance.Choose(type, false, 
                !ConfirmationPanelHandler.Instance.activated && this.role == type,
                PhotonNetwork.IsMasterClient);
        }

        public void UpdateHighlight(bool on)
        {
            bgHighlight.gameObject.SetActive(on);
        }
    }
}
