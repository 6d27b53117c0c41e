// Stand-in for Unity's legacy UnityEngine.UI.InputField: a text field that holds its text, tells its
// listeners when the text changes or editing ends, and has the keyboard while it is the selected object.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }

        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = Math.Max(0, value); }

        public string text
        {
            get => m_Text;
            set
            {
                string next = value ?? string.Empty;
                if (m_CharacterLimit > 0 && next.Length > m_CharacterLimit) next = next.Substring(0, m_CharacterLimit);
                if (next == m_Text) return;
                m_Text = next;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Whether the field has the keyboard: it is the selected object and can be used.</summary>
        public bool isFocused => IsInteractable() && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;

        public void ActivateInputField()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public void DeactivateInputField()
        {
            if (isFocused) EventSystem.current.SetSelectedGameObject(null);
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
