using System;
using TMPro;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Carnival
{
    /// <summary>A line of in-game dialogue.</summary>
    public class DialogueData
    {
        public string dialogueText;
    }

    /// <summary>Shows in-game dialogue lines in its box.</summary>
    public class DialogueTriggerManager : Singleton<DialogueTriggerManager>
    {
        [SerializeField] private GameObject dialogueBox;
        [SerializeField] private TextMeshProUGUI dialogueLabel;

        public event Action<DialogueData> OnDialogueTriggered;

        public void TriggerDialogue(DialogueData data)
        {
            if (dialogueLabel != null) dialogueLabel.text = data.dialogueText;
            if (dialogueBox != null) dialogueBox.SetActive(true);
            OnDialogueTriggered?.Invoke(data);
        }
    }
}
