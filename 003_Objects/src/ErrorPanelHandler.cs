using System;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// The error panel: a title and text, an OK button (its close button hidden when asked), and a
/// countdown it can show in the text (its "{0}").
/// </summary>
public class ErrorPanelHandler : Singleton<ErrorPanelHandler>
{
    /// <summary>Raised when the player presses OK.</summary>
    public static event Action OnPressedOk;

    public GameObject panel;
    public TMP_Text titleText;
    public TMP_Text descriptionText;
    public GameObject closeButton;
    public bool hideCloseButton;

    public string Title { get; private set; }
    public string Description { get; private set; }

    private Coroutine timer;

    public void Error(string title, string description)
    {
        Title = title;
        Description = description;
        if (titleText != null) titleText.text = title;
        if (descriptionText != null) descriptionText.text = description;
        if (closeButton != null) closeButton.SetActive(!hideCloseButton);
        if (panel != null) panel.SetActive(true);
        Debug.LogWarning($"[Error] {title}: {description}");
    }

    /// <summary>
    /// Runs opened (which shows the error), then counts the remaining milliseconds down, showing
    /// them as format makes them in the text's "{0}"; runs finished at zero.
    /// </summary>
    public void OpenWithTimer(long remainingMs, Func<long, string> format, Action finished, Action opened)
    {
        opened?.Invoke();
        if (timer != null) StopCoroutine(timer);
        timer = StartCoroutine(CountDown(remainingMs, format, finished, Description ?? "{0}"));
    }

    private IEnumerator CountDown(long remainingMs, Func<long, string> format, Action finished, string text)
    {
        for (; remainingMs > 0; remainingMs -= 1000)
        {
            if (descriptionText != null) descriptionText.text = string.Format(text, format(remainingMs));
            yield return new WaitForSecondsRealtime(1f);
        }
        timer = null;
        finished?.Invoke();
    }

    public void PressOk()
    {
        if (panel != null) panel.SetActive(false);
        Action pressed = OnPressedOk;
        OnPressedOk = null;
        pressed?.Invoke();
    }
}
