/*
 * Opens and closes the menu's friends panel from a button, and keeps the button's controller
 * binding hint switched on. Awake and Update both look among the children for a
 * ControllerBindShower when none is assigned. Both panel actions do nothing when
 * IgnoreFriendButtonAction is set. Opening the panel also hides the notification mark.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class FriendButton : MonoBehaviour
{
    [SerializeField] public GameObject Notification;
    [SerializeField] public bool ShowForChats;
    [SerializeField] public bool ShowForInvites;
    [SerializeField] public bool ShowForRequests;
    [SerializeField] public bool IgnoreFriendButtonAction;
    [SerializeField] public ControllerBindShower controllerBindShower;

    public void Awake()
    {
        if (controllerBindShower == null)
        {
            controllerBindShower = transform.GetComponentInChildren<ControllerBindShower>();
        }
    }

    /// <summary>Opens the menu's friends panel (unless this button's action is ignored); its notification goes.</summary>
    public void OpenFriendPanel()
    {
        if (IgnoreFriendButtonAction) return;
        MenuManager.Instance.friendsPanel.SetActive(true);
        if (Notification != null) Notification.SetActive(false);
    }
    
    public void CloseFriendPanel()
    {
        if (IgnoreFriendButtonAction) return;
        MenuManager.Instance.friendsPanel.SetActive(false);
    }

    private void Update()
    {
    
        // The search repeats every frame while none is found. Once one is held, it is switched
        // back on whenever it is inactive.
        if (controllerBindShower == null)
        {
            controllerBindShower = transform.GetComponentInChildren<ControllerBindShower>();
        }
        else if (!controllerBindShower.gameObject.activeSelf)
        {
            controllerBindShower.gameObject.SetActive(true);
        }
    }
}
