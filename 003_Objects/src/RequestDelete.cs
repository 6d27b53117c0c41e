using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using TMPro;
using Objects;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <para>Handler to delete a User's account</para>
/// Calling <see cref="RequestDeletion"/> function
/// will open a panel to ask if the player really wants to DELETE
/// their account, by writing DELETE in an <see cref="TMP_InputField"/>.
/// If the player's current User ID is "guest_xxx", or the user is offline,
/// it will directly call <see cref="StartDeletion"/>
/// </summary>
public class RequestDelete : MonoBehaviour
{
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private GameObject confirmDeletePanel;
    [SerializeField] private TextMeshProUGUI panelTitle;
    [SerializeField] private TextMeshProUGUI panelContent;
    [SerializeField] private TextMeshProUGUI panelConfirmInstructions;
    [SerializeField] private ModularUIButtonHandler panelButton1Text;
    [SerializeField] private Button panelButton1;
    [SerializeField] private ModularUIButtonHandler panelButton2Text;
    [SerializeField] private Button panelButton2;
    [SerializeField] private TMP_InputField deleteInput;

    private const string deleteConfirmationText = "DELETE";
    private bool canDelete = false;
    
    /// <summary>
    /// Call this to request an account deletion
    /// Will ask the player to confirm deletion
    /// and subsequently call <see cref="StartDeletion"/>
    /// </summary>
    public void RequestDeletion()
    {
        // The direct path is taken only when offline and the ID has the guest prefix; any other
        // user gets the typed confirmation panel.
        if ( ! FirebaseManager.isConnected && FirebaseManager.currentUserID.StartsWith("guest_"))
        {
            // StartCoroutine needs an active GameObject, so on an inactive one the request is
            // silently skipped.
            if(this.gameObject.activeInHierarchy)
                StartCoroutine(StartDeletion());
            return;
        }

        loadingPanel.SetActive(false);
        confirmDeletePanel.SetActive(true);

        panelTitle.SetText(TraductionKeysUI.DELETE_ACCOUNT_PANEL_TITLE);
        panelContent.SetText(TraductionKeysUI.DELETE_ACCOUNT_PANEL_CONTENT);
        panelConfirmInstructions.SetText(TraductionKeysUI.DELETE_ACCOUNT_PANEL_CONFIRM);

        // Listeners are cleared before adding so reopening the panel does not stack duplicate
        // handlers on the same button.
        panelButton1.onClick.RemoveAllListeners();
        panelButton1Text.SetText(TraductionKeysUI.GLOBAL_CONFIRM);
        panelButton1.onClick.AddListener(() => VerifyUserIdText());
        
        panelButton2.onClick.RemoveAllListeners();
        panelButton2Text.SetText(TraductionKeysUI.GLOBAL_CANCEL);
        panelButton2.onClick.AddListener(() => CloseDeletionPanel());
        
        deleteInput.onValueChanged.RemoveAllListeners();
        // The check runs on every keystroke, so canDelete always reflects the current text;
        // "delete" and "Delete" both match because the comparison ignores case.
        deleteInput.onValueChanged.AddListener(_ => 
        {
            canDelete = string.Equals(deleteConfirmationText, deleteInput.text, StringComparison.OrdinalIgnoreCase);
        });
    }

    /// <summary>
    /// <para>Closes the deletion panel and stop it from popping </para>
    /// This is called when the player cancels the deletion from the panel.
    /// </summary>
    private void CloseDeletionPanel()
    {
        // StopCoroutine is given a fresh enumerator here, not the one started earlier, so it does
        // not stop a deletion already in flight.
        StopCoroutine(StartDeletion());
        deleteInput.text = "";
        deleteInput.enabled = true;
        canDelete = false;
    }
    
    /// <summary>
    /// <para>Does a webrequest to delete a user's account.</para>
    /// If the request is successful, it will call the <see cref="OnDeleteSuccess"/> method. Or else any failure will call the <see cref="OnDeleteFailed(string)"/> method.
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartDeletion()
    {
        // Input and both buttons are disabled first so the request cannot be started twice while
        // it is pending.
        deleteInput.enabled = false;

        panelButton1Text.SetText(TraductionKeysUI.GLOBAL_VALID);
        panelButton1.onClick.RemoveAllListeners();
        panelButton2.onClick.RemoveAllListeners();
        panelConfirmInstructions.gameObject.SetActive(false);

        SetLoadingPanelActive(true);

        // The Task runs off the coroutine; WaitUntil polls IsCompleted each frame so the main
        // thread is not blocked.
        Task<RequestResponse<BackendResponse>> deleteTask = Handlers.BackendRequestHandler.DeleteAccount();

        // Wait for result
        yield return new WaitUntil(() => deleteTask.IsCompleted);

        // Result is read only after completion, so it does not block; a faulted task would throw
        // here instead of reaching OnDeleteFailed.
        RequestResponse<BackendResponse> result = deleteTask.Result;

        // A null result, a failed transport or a missing response body all count as failure; only
        // an explicit Success result deletes.
        if (result is {completedSuccessfully:false} || result?.response == null)
        {
            OnDeleteFailed(result?.error);
        }
        else if (result.response.result == ResultEnum.Success)
        {
            OnDeleteSuccess();
        }
        else
        {
            OnDeleteFailed(result.error);
        }
        yield return null;
    }

    private void OnDeleteFailed(RequestError error)
    {
        // A null error becomes an empty string, so the panel then shows just the localized error
        // line.
        OnDeleteFailed(error != null ? error.ToString() : string.Empty);
    }
    
    private void OnDeleteFailed(string message)
    {
        if(this.gameObject.activeInHierarchy)
            StopCoroutine(StartDeletion());
        SetLoadingPanelActive(false);
        deleteInput.enabled = true;
        
        loadingPanel.SetActive(false);
        confirmDeletePanel.SetActive(true);

        panelTitle.SetText(TraductionKeysUI.DELETE_ACCOUNT_PANEL_ERROR_TITLE);
        // The raw message goes first, then the localized error text on its own line.
        panelContent.text = message + "\n" + TraductionKeysUI.DELETE_ACCOUNT_PANEL_ERROR_CONTENT;
        panelConfirmInstructions.SetText("");

        panelButton1Text.SetText(TraductionKeysUI.GLOBAL_CONFIRM);
        panelButton1.onClick.RemoveAllListeners();
        // After a failure the confirm button still signs the player out rather than returning to
        // the form.
        panelButton1.onClick.AddListener(() => LogOut());
        
        panelButton2Text.SetText("Debugger");
        panelButton2.onClick.RemoveAllListeners();
        panelButton2.onClick.AddListener(() => DebugManager.ToggleDebugPanel());
    }

    private void OnDeleteSuccess()
    {
        // Account was succesfully deleted
        // We log out

        SetLoadingPanelActive(false);

        loadingPanel.SetActive(false);
        confirmDeletePanel.SetActive(true);

        panelTitle.SetText(TraductionKeysUI.DELETE_ACCOUNT_PANEL_SUCCESS_TITLE);
        panelContent.SetText(TraductionKeysUI.DELETE_ACCOUNT_PANEL_SUCCESS_CONTENT);
        panelConfirmInstructions.SetText("");

        panelButton1Text.SetText(TraductionKeysUI.GLOBAL_CONFIRM);
        panelButton1.onClick.RemoveAllListeners();
        panelButton1.onClick.AddListener(() => LogOut());
        panelButton2.onClick.RemoveAllListeners();
        // The second button is hidden on success and is not reactivated here, so later panels on
        // this object show only one button.
        panelButton2.gameObject.SetActive(false);
    }

    //Guest users don't have accounts so they can't be deleted in this case
    //The player needs to log in to delete their account in the normal future
    //For testing purpose so we can still test even without email confirmation
    //this will allow us to delete test accounts, as well as for people who prefer
    //to play as a guest

    private void LogOut()
    {
        SetLoadingPanelActive(false);        
        FirebaseManager.SignOut();
        // The scene reload after sign-out resets every menu to the signed-out state.
        ToggleMenus.ReloadScene(false);
    }

    private void SetLoadingPanelActive(bool active)
    {
        if(loadingPanel != null)
            loadingPanel.SetActive(active);
    }

    /// <summary>
    /// <para>This is called when the user wants to delete their account.</para>
    /// It will check if the user has written the correct confirmation text and call <see cref="StartDeletion"/> if so.
    /// </summary>
    public void VerifyUserIdText()
    {
        // Checked before the confirmation word so a vanished user gets that message even when the
        // text is right.
        if (string.IsNullOrWhiteSpace(FirebaseManager.currentUser.UserId))
        {
            OnDeleteFailed("User does not exist anymore.");
            return;
        }

        if (!canDelete)
        {
            panelContent.text = "Delete confirmation text is incorrect";
            return;
        }

        StartCoroutine(StartDeletion());
    }
}
