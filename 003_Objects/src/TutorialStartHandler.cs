/*
 * Tracks the chosen tutorial button, switches between the full tutorial and completed-tutorials
 * groups, and loads the tutorial scene through the scene handler found by name.
 */
using Handlers.MenuSceneHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStartHandler : MonoBehaviour {
    [SerializeField] TutorialButtonHandler[] handlers;
    [SerializeField] GameObject fullTutorial;
    [SerializeField] GameObject completedTutorials;

    int tutorialIndex;
    /// <summary>
    /// Only the handler at the given array index is selected; an out-of-range index deselects all
    /// but is still stored.
    /// </summary>
    public void SelectTutorialButton(int index) {
        tutorialIndex = index;

        for (int i = 0; i < handlers.Length; i++) {
            if(i == index) {
                handlers[i].SelectButton(true);
            } else {
                handlers[i].SelectButton(false);
            }
        }
    }

    public void ShowCompletedButtons(bool completed) {
        if(completed) {
            fullTutorial.SetActive(false);
            completedTutorials.SetActive(true);
        } else {
            fullTutorial.SetActive(true);
            completedTutorials.SetActive(false);
        }
    }

    public void StartTutorial() {
        // Needs an object named ScenesHandler in the scene; without one, Find returns null and
        // this call throws.
        GameObject.Find("ScenesHandler").GetComponent<ScenesHandler>().LoadScene("TutorialScene");
    }
}
