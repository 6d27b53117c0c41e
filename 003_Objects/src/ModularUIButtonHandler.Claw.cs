using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button as the claw machine's play, free play and unlock buttons use it: the data of the panel
/// it acts on, its label, its currency icons and cost, and its confirm panel.
/// </summary>
public partial class ModularUIButtonHandler
{
    /// <summary>What the button's action works on: a key and a value (a machine, a cost, pulls left).</summary>
    [Serializable]
    public class ActionPanelData
    {
        public string arg1;

        public object data;
    }

    [Serializable]
    public class ButtonTextLabel
    {
        public TMP_Text textMesh;

        public string localizedKey;
    }

    /// <summary>The confirm panel the button opens: its action button.</summary>
    [Serializable]
    public class ConfirmPanel
    {
        public Button actionButton;
    }

    public ActionPanelData actionPanelScriptableObj = new ActionPanelData();

    public ButtonTextLabel buttonTextLabel = new ButtonTextLabel();

    public ConfirmPanel confirmPanel = new ConfirmPanel();

    public GameObject premiumCurrencyIcon;

    public GameObject regularCurrencyIcon;

    public CostLabel costVal;

    public Toggle gearbitsToggle;

    /// <summary>The button's own object, where alerts about it show.</summary>
    public GameObject mainButton => button != null ? button.gameObject : gameObject;

    /// <summary>Whether the button can be pressed now.</summary>
    public bool canInteract => interactable;

    public void EnablePlayButton() => SetInteractable(true);

    public void DisablePlayButton() => SetInteractable(false);

    /// <summary>The button no longer opens its action panel: it is shown pressed in.</summary>
    public void DisableActionPanelButton() => DepressButton();
}
