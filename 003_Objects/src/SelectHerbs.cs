/*
 * Runs a herb-picking panel in which eight shelf buttons show randomly placed herbs and the player
 * must pick the herbs sketched in a target sidebar. ResetGame runs on every enable. It shuffles
 * herbs onto the buttons, draws distinct targets, and wires each button's OnSelected to
 * OnSelectedHandler with its herb id. A correct pick swaps in the pulled sprite, disables the
 * button and animates a cross on the matching sidebar entry. A wrong pick only plays a paper
 * sound. Once every target is found, the crosses are hidden and the task completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using static GamepadHelper;
using static Prefabs.UI.Task_Panels.Common.TaskPanelRepository;
using Random = UnityEngine.Random;

[Serializable]
public class SelectHerbs : TaskPanel, GamepadTaskHelper.IGamepadTask
{
    protected Canvas canvas;
    [SerializeField] protected RectTransform mainFrame;
    [SerializeField] protected GamepadTaskHelper gamepadTaskHelper;
    
    [Space]    
    [SerializeField] private HerbsInfo[] herbInfos;
    [SerializeField] private SelectableHerb[] selectableHerbs;
    [SerializeField] private TargetHerb[] targetHerbs;
    [SerializeField] private Sprite[] crossSprites;
    public float crossAnimationDuration;
    [Space]
    [Header("Sound")]
    [SerializeField] private AudioSource soundSource;
    [SerializeField] private AudioSource soundSourcePaper;
    [SerializeField] private AudioClip[] objectsSfxList;
    [SerializeField] private AudioClip[] paperSfxList;

    /// <summary>
    /// Every index into herbInfos, from 0 to Length-1, which serves as the pool for the random
    /// draws.
    /// </summary>
    private List<int> herbIDs;

    /// <summary>
    /// Maps herb id to button: herb i appears on selectableHerbs[selectableIDs[i]]. targetIDs holds
    /// the sidebar's herb ids, with -1 for entries already found.
    /// </summary>
    private int[] selectableIDs;
    private List<int> targetIDs;

    private int targetLeft;
    /// <summary>
    /// Holds the herb id highlighted by the gamepad. It starts at 0, not -1, so the first select
    /// clears the highlight of herb 0.
    /// </summary>
    private int currentSelectedIndex;

    [Serializable]
    public class HerbsInfo
    {
        public Sprite filledSprite;
        public Sprite pulledSprite;
        public Sprite sketchSprite;
        public Sprite potSprite;
    }

    protected override void Awake()
    {
        base.Awake();

        herbIDs = new List<int>();

        for (int i = 0; i < herbInfos.Length; i++)
            herbIDs.Add(i);

        // Fixed at eight shelf slots. herbInfos needs at least eight entries, otherwise the draw
        // in ResetGame indexes an empty pool and throws.
        selectableIDs = new int[8] // Hardcode this to save some processing time.
        {
            -1, -1, -1, -1, -1, -1, -1, -1
        };

        targetIDs = new List<int>();

        targetLeft = 5;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        gamepadTaskHelper.OnCreateCanvas();

        ResetGame();
    }

    private void OnDisable()
    {
        for (int i = 0; i < targetHerbs.Length; i++)
            targetHerbs[i].HideCross();
    }

    private void ResetGame()
    {
        List<int> tempIDs = new List<int>(herbIDs);

        int index;

        // Give every herb a random slot on the shelf.
        for (int i = 0; i < selectableIDs.Length; i++)
        {
            // Draws without replacement, so the eight slots get distinct herb ids; for example, a
            // pool of 0 to 9 might yield 3, 7, 0 and so on.
            index = Random.Range(0, tempIDs.Count);
            selectableIDs[i] = tempIDs[index];
            tempIDs.RemoveAt(index);
        }

        for (int i = 0; i < selectableIDs.Length; i++)
        {
            // The local copy is needed because every lambda would otherwise capture the same loop
            // variable and see its final value, 8.
            int herbID = i;

            // Herb i's sprite goes on the button drawn for it above, so a herb id and a button
            // position usually differ.
            SelectableHerb herb = GetSelectableHerb(herbID);
            HerbsInfo herbInfo = GetHerbInfo(herbID);

            herb.ResetHerb();
            herb.SetHerb(herbInfo.filledSprite);
            herb.SetInteractable(true);

            // Clearing first stops listeners from piling up across re-enables, which would run the
            // handler several times per selection.
            herb.OnSelected.RemoveAllListeners();
            herb.OnSelected.AddListener(() => OnSelectedHandler(herbID));
        }

        // Pick the herbs shown in the target sidebar.
        tempIDs = new List<int>(herbIDs);
        targetIDs.Clear();

        // Targets are drawn without replacement from all herb ids, separately from the shelf draw.
        for (int i = 0; i < targetHerbs.Length; i++)
        {
            index = Random.Range(0, tempIDs.Count);
            targetIDs.Add(tempIDs[index]);
            tempIDs.RemoveAt(index);

            targetHerbs[i].SetHerb(GetHerbInfo(targetIDs[i]).sketchSprite);
            targetHerbs[i].HideCross();
        }

        targetLeft = targetIDs.Count;
    }

    public void OnSelectedHandler(int herbID)
    {
        SelectableHerb herb = GetSelectableHerb(herbID);
        // Gives the sidebar position, which also selects the cross to animate, or -1 when the herb
        // is not a remaining target.
        int targetIndex = targetIDs.IndexOf(herbID);

        // Herb is in the target sidebar
        if (targetIndex != -1)
        {
            HerbsInfo herbInfo = GetHerbInfo(herbID);

            herb.SetHerb(herbInfo.pulledSprite);
            herb.SetInteractable(false);

            // Overwriting with -1 keeps IndexOf from matching this herb again.
            targetIDs[targetIndex] = -1;

            targetLeft--;
            targetHerbs[targetIndex].ShowCross(crossSprites, crossAnimationDuration);

            PlayObjectSound();
        }
        else // Herb is not in the target sidebar.
        {
            PlayPaperSound();
        }

        // With 5 targets, the fifth correct pick brings targetLeft to 0 and ends the task. A wrong
        // pick also reaches this check but leaves the count unchanged.
        if (targetLeft <= 0)
        {
            // Hiding the crosses also stops their animations before completion.
            for (int i = 0; i < targetHerbs.Length; i++)
            {
                targetHerbs[i].HideCross();
            }
            
            CompleteTask();
        }
    }
    #region Gamepad Input
    public void OnGamepadConnected()
    {
    }

    public void OnGamepadDisconnect()
    {
        // Clears the highlight on all eight buttons, since the cursor is turned off.
        for (int i = 0; i < selectableIDs.Length; i++)
        {
            SelectableHerb herb = GetSelectableHerb(i);
            herb.SetHighlight(false);
        }
        
        gamepadTaskHelper.CursorOff();
    }

    /// <summary>
    /// selectedIndex is treated as a herb id and mapped through selectableIDs to its button, like
    /// every herb lookup here.
    /// </summary>
    public void OnGamepadSelect(int selectedIndex, GamepadHelper gamepadHelper)
    {
        // Clear previous selected herb's selected state
        if (currentSelectedIndex != -1)
        {
            SelectableHerb previousHerb = GetSelectableHerb(currentSelectedIndex);
            previousHerb.SetHighlight(false);
        }

        // Update to the new selected index
        currentSelectedIndex = selectedIndex;

        // Select the new herb
        SelectableHerb newHerb = GetSelectableHerb(currentSelectedIndex);
        newHerb.SetHighlight(true);
    }
    #endregion
    #region Private Functions
    private HerbsInfo GetHerbInfo(int id)
    {
        return herbInfos[id];
    }

    private SelectableHerb GetSelectableHerb(int herbID)
    {
        // Maps herb id to button; for example, selectableIDs[2] = 5 returns selectableHerbs[5].
        return selectableHerbs[selectableIDs[herbID]];
    }
#endregion

    private void PlayObjectSound()
    {
        // Returns without playing if no source is assigned or the clip list is empty. Otherwise a
        // random clip goes to SFX.PlaySoundPitchVaried.
        if (!soundSource || objectsSfxList.Length <= 0)
            return;
        
        SFX.PlaySoundPitchVaried(soundSource, objectsSfxList[Random.Range(0, objectsSfxList.Length)]);
    }

    private void PlayPaperSound()
    {
        // Works like PlayObjectSound but uses the paper source and clips, which are played for
        // wrong picks.
        if (!soundSourcePaper || paperSfxList.Length <= 0)
            return;
        
        SFX.PlaySoundPitchVaried(soundSourcePaper, paperSfxList[Random.Range(0, paperSfxList.Length)]);
    }
}
