using System;
using TMPro;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Carnival
{
    /// <summary>A line of in-game dialogue (a task's data when a dialogue task runs; its id, above 0, is the dialogue's).</summary>
    public class DialogueData : Prefabs.UI.Task_Panels.Common.TaskData
    {
        public string dialogueText;
        public int id;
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
