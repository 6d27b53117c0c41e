/*
 * Drives one player's row on a draft screen: name, a status sprite and text, a countdown, a role
 * icon and disconnection marks. SetStatus first hides the check mark, timer, disconnect icons and
 * grey overlay and stops the countdown, then turns on what the chosen status needs. During
 * Picking, Update adds frame time to turnTimer and shows the whole seconds left against maxTime,
 * which SetTime must have set. SetRole stores the translated role name that a later Picked status
 * shows for other players. IsRoleSet compares the status sprite with the Picked sprite.
 */
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class DraftPlayerHandler : MonoBehaviour
{
    [SerializeField] private TMP_Text playerName;
    [SerializeField] private TMP_Text status;
    [SerializeField] private Image roleImage;
    [SerializeField] private Image checkMark;
    [SerializeField] private Image timer;
    [SerializeField] private Image fill;
    [SerializeField] private Image disconnected;
    [SerializeField] private Image halfDisconnected;
    [SerializeField] private Image statusImage;
    [SerializeField] private Image greyImage;
    [SerializeField] private Sprite[] statusImages;
    [SerializeField] private Sprite randomSprite;

    private bool isMe;
    private DraftStatus currentStatus;
    private string RoleSelectedTranslated;

    private bool startTimer;
    private float turnTimer;
    private float maxTime;
    
    public enum DraftStatus { Waiting, Picking, Picked, Disconnected }

    private void Update()
    {
        if (startTimer)
        {
            turnTimer += Time.deltaTime;
            // The cast truncates toward zero: with maxTime 30 and 2.7 s elapsed, 27.3 becomes 27.
            SetCurrentTime((int)(maxTime - turnTimer));
        }
    }

    public void Init(string playerName, bool isMe)
    {
        this.isMe = isMe;
        this.playerName.text = playerName;
        timer.gameObject.SetActive(false);
        roleImage.gameObject.SetActive(false);
    }

    public DraftStatus GetStatus()
    {
        return currentStatus;
    }

    public void SetStatus(DraftStatus draftStatus, bool isTurn = false)
    {
        checkMark.gameObject.SetActive(false);
        timer.gameObject.SetActive(false);
        status.gameObject.SetActive(true);
        disconnected.gameObject.SetActive(false);
        halfDisconnected.gameObject.SetActive(false);
        greyImage.gameObject.SetActive(false);
        // Every call resets the countdown, and only the Picking branch turns it back on.
        startTimer = false;
        switch (draftStatus)
        {
            case DraftStatus.Waiting:
                statusImage.color = Color.white;
                // statusImages is read at indices 0 to 3, so it needs at least four sprites.
                statusImage.sprite = statusImages[0];
                status.text = Language.Get("CST_DRAFT_STATUS_WAITING");
                startTimer = false;
                break;
            case DraftStatus.Picking:
                statusImage.color = Color.white;
                statusImage.sprite = statusImages[1];
                status.text = "";
                timer.gameObject.SetActive(true);
                startTimer = true;
                // Restarting from zero means each new Picking status counts down from the full
                // maxTime again.
                turnTimer = 0f;
                break;
            case DraftStatus.Picked:
                // Picked rows are tinted light purple when isTurn is set and white otherwise.
                if(isTurn)
                    statusImage.color = new Color32(219, 217, 254, 255);
                else if(!isTurn)
                    statusImage.color = new Color32(255, 255, 255, 255);
                statusImage.sprite = statusImages[2];
                // The local player sees a check mark; other players see the role name last stored
                // by SetRole.
                if (isMe)
                {
                    checkMark.gameObject.SetActive(true);
                    status.gameObject.SetActive(false);
                    checkMark.sprite = statusImages[3];
                }
                else
                {
                    checkMark.gameObject.SetActive(false);
                    status.gameObject.SetActive(true);
                    status.text = RoleSelectedTranslated;
                }
                break;
            case DraftStatus.Disconnected:
                statusImage.color = Color.white;
                statusImage.sprite = statusImages[0];
                checkMark.gameObject.SetActive(true);
                status.gameObject.SetActive(false);
                // Only this branch touches the fill image.
                fill.gameObject.SetActive(false);
                disconnected.gameObject.SetActive(true);
                checkMark.gameObject.SetActive(false);
                status.text = "";
                break;
        }

        // Stored after the visuals are set, so GetStatus reports the last requested status.
        currentStatus = draftStatus;
    }

    public void SetTime(int time)
    {
        maxTime = time;
    }

    public void SetCurrentTime(int time)
    {
        status.text = time + "";
    }

    public string GetPlayerName()
    {
        return playerName.text;
    }

    public void SetRole(RoleType role)
    {
        // IsRoleSet is false when the status sprite is the Picked sprite, so this branch runs for
        // rows already shown as Picked. It hides the timer and status text and clears the stored
        // name before the switch fills it again.
        if (!IsRoleSet())
        {
            timer.gameObject.SetActive(false);
            status.gameObject.SetActive(false);
            RoleSelectedTranslated = "";
        }
        else
        {
            // Rows not yet Picked show the random sprite; a listed role below replaces it, so the
            // random sprite stays only for roles the switch does not list.
            roleImage.sprite = randomSprite;
            roleImage.gameObject.SetActive(true);
        }

        // Each listed role stores its translated name under a ROLE_ key and takes its sprite from
        // RoleAssignmentManager; any other role leaves the name and sprite as set above.
        switch (role)
        {
            case RoleType.GONENORTH:
                RoleSelectedTranslated = Language.Get("ROLE_GONENORTH");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
            case RoleType.GONEBEHIND:
                RoleSelectedTranslated = Language.Get("ROLE_GONEBEHIND");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
            case RoleType.GONEWEST:
                RoleSelectedTranslated = Language.Get("ROLE_GONEWEST");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
            case RoleType.GONECOUNTRY:
                RoleSelectedTranslated = Language.Get("ROLE_GONECOUNTRY");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
            case RoleType.ELEPHANT:
                RoleSelectedTranslated = Language.Get("ROLE_ELEPHANT");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
            case RoleType.MONKEY:
                RoleSelectedTranslated = Language.Get("ROLE_MONKEY");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
            case RoleType.YAKS:
                RoleSelectedTranslated = Language.Get("ROLE_YAKS");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
            case RoleType.BIRD:
                RoleSelectedTranslated = Language.Get("ROLE_BIRD");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
            case RoleType.TIGERS:
                RoleSelectedTranslated = Language.Get("ROLE_TIGERS");
                roleImage.sprite = RoleAssignmentManager.Instance.GetRoleSprite(role);
                break;
        }
    }

    /// <summary>
    /// Compares sprite references, so the result depends only on whether SetStatus last chose
    /// statusImages[2].
    /// </summary>
    public bool IsRoleSet()
    {
        return statusImage.sprite != statusImages[2];
    }

    /// <summary>
    /// The grey overlay set here is hidden again by the next SetStatus call.
    /// </summary>
    public void ShowInactiveIcon(bool show)
    {
        greyImage.gameObject.SetActive(show);
    }

    private void TurnOffAll()
    {
        roleImage.gameObject.SetActive(false);
        disconnected.gameObject.SetActive(false);
        halfDisconnected.gameObject.SetActive(false);
        timer.gameObject.SetActive(false);
        status.gameObject.SetActive(false);
        checkMark.gameObject.SetActive(false);
        greyImage.gameObject.SetActive(false);
    }

    public void DisablePanel()
    {
        gameObject.SetActive(false);
    }
}
