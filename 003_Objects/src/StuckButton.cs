/*
 * Opens a confirmation message box whose Yes button calls GameManager.Instance.Quit and whose
 * Cancel has no callback; the fields are filled before the box is activated.
 */
using UnityEngine;
using Managers.GameManagers;

public class StuckButton : MonoBehaviour
{
    public void Quit()
    {
        MessageBox.Instance.SetButtonState(1, false);
        MessageBox.Instance.InitializeFields("Quit Not Responding",
            "Are you sure you want to quit the game?\nIf the game is stuck, press the X button to close the game instead.",
            "Yes", delegate { GameManager.Instance.Quit(); }, "Cancel", null,
            showCancel: true, showButton1: true, showButton2: true);
        MessageBox.Instance.gameObject.SetActive(true);
    }
}
