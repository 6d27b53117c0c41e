using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main Menu Timers Handler
/// </summary>
public partial class MenuTimersHandler : MonoBehaviour
{
    [SerializeField] private List<MainMenuTimer> mainMenuTimers;

    private void Awake()
    {
        // All timers start hidden and unloaded until LoadOrRefreshTimers is called.
        UnloadAllTimers();
    }

    private void OnDestroy()
    {
        UnloadAllTimers();
    }

    /// <summary>
    /// Loads all timers if it can, if not it'll check for an UnloadTimers
    /// </summary>
    public void LoadOrRefreshTimers()
    {
        foreach (var timer in mainMenuTimers)
        {
            // CanShow is asked before Load, so a Load that turns the object on can overrule a
            // false answer only by skipping this path.
            var active = timer.CanShow();
            
            timer.gameObject.SetActive(active);
            // The parent is toggled with each timer, so a parent shared by several timers takes
            // the last one's state.
            timer.transform.parent.gameObject.SetActive(active);
            
            // Only Run Load if it can still show
            if (active == false)
            {
                timer.UnLoad();
                continue;
            }
            
            timer.Load();
        }
    }

    /// <summary>
    /// Unloads timers when the menu is swapped away from etc.
    /// </summary>
    public void UnloadAllTimers()
    {
        foreach (var timer in mainMenuTimers)
        {
            timer.UnLoad();
            // Unload runs before hiding, so the callbacks are cleared before the objects go
            // inactive.
            timer.gameObject.SetActive(false);
            timer.transform.parent.gameObject.SetActive(false);
        }
    }
}
