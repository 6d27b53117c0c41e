using System;

/// <summary>
/// The button as a map's play button: its kind, the action its click runs, the text shown while it
/// can't be pressed, and a download's progress (shown by its fill; below 0 none).
/// </summary>
public partial class MainUIButtonHandler
{
    private Action externalClick;
    private string cannotPlayText;

    public MainUIButtonType ButtonType { get; private set; }

    /// <summary>The progress of the download the button waits for (0 to 1); -1 while there is none.</summary>
    public float DownloadProgress { get; private set; } = -1f;

    /// <summary>What a click runs (besides the button's own listeners); none when null.</summary>
    public Action externalOnClick
    {
        get => externalClick;
        set
        {
            if (onClick != null)
            {
                onClick.RemoveListener(RunExternalClick);
                if (value != null)
                    onClick.AddListener(RunExternalClick);
            }
            externalClick = value;
        }
    }

    /// <summary>The text the button shows while it can't be pressed.</summary>
    public string CannotPlayText
    {
        get => cannotPlayText;
        set
        {
            cannotPlayText = value;
            SetText(value);
        }
    }

    private void RunExternalClick() => externalClick?.Invoke();

    public void ChangeButtonType(MainUIButtonType type)
    {
        ButtonType = type;
        buttonInteractable = type == MainUIButtonType.INTERACTABLE;
    }

    public void SetDownloadProgress(float progress)
    {
        DownloadProgress = progress;
        if (GetFill() != null)
            GetFill().fillAmount = progress < 0f ? 0f : progress;
    }

    /// <summary>The download ended: the button can be pressed.</summary>
    public void DownloadComplete()
    {
        SetDownloadProgress(1f);
        buttonInteractable = true;
    }
}
