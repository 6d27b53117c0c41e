// Stand-in for TextMeshPro's TMP_InputField: keeps its text (cut to the character limit and passed
// through onValidateInput), shows it on its text component, and sends onValueChanged, onSelect,
// onDeselect, onEndEdit and onSubmit as it is edited, focused and left. While focused, it adds the
// characters the keyboard types (Keyboard.onTextInput) at its end, and Backspace takes the last one away.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler, IUpdateSelectedHandler
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private bool m_ReadOnly;
        private int m_CaretPosition;
        private bool m_AllowInput;
        private string m_OriginalText = string.Empty;

        public TMP_Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; UpdateLabel(); } }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }
        public bool isFocused => m_AllowInput;
        public OnValidateInput onValidateInput { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();

        public int caretPosition { get => m_CaretPosition; set => m_CaretPosition = Mathf.Clamp(value, 0, text.Length); }

        public string text { get => m_Text; set => SetText(value, true); }

        public void SetTextWithoutNotify(string input) { SetText(input, false); }

        protected virtual void SetText(string value, bool sendCallback = true)
        {
            if (text == value) return;
            value ??= string.Empty;
            if (onValidateInput != null)
            {
                var sb = new StringBuilder();
                foreach (char c in value)
                {
                    char valid = onValidateInput(sb.ToString(), sb.Length, c);
                    if (valid != 0) sb.Append(valid);
                }
                value = sb.ToString();
            }
            m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            if (m_CaretPosition > m_Text.Length) m_CaretPosition = m_Text.Length;
            UpdateLabel();
            if (sendCallback) onValueChanged.Invoke(m_Text);
        }

        // The text component shows the text; the placeholder shows while it is empty.
        protected void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public void ForceLabelUpdate() { UpdateLabel(); }
        public void MoveTextEnd(bool shift) { m_CaretPosition = text.Length; }

        public void ActivateInputField()
        {
            if (m_TextComponent == null || !IsActive() || !IsInteractable() || m_AllowInput) return;
            m_AllowInput = true;
            m_OriginalText = text;
            m_CaretPosition = text.Length;
            typing = UnityEngine.InputSystem.Keyboard.current;
            if (typing != null) typing.onTextInput += Type;
        }

        private UnityEngine.InputSystem.Keyboard typing;

        private void Type(char typed)
        {
            if (!m_ReadOnly) text += typed;
        }

        // Selected and focused, the field takes the Backspace pressed this frame: the character before the caret (the end) goes.
        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            if (m_AllowInput && !m_ReadOnly && text.Length > 0 && typing != null && typing[UnityEngine.InputSystem.Key.Backspace].wasPressedThisFrame)
                text = text.Substring(0, text.Length - 1);
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            if (typing != null) typing.onTextInput -= Type;
            typing = null;
            UpdateLabel();
            onEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            onSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            onDeselect.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        // Submitting a focused field sends its text on and leaves it; an unfocused field takes the focus.
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!m_AllowInput) { ActivateInputField(); return; }
            if (!m_ReadOnly) onSubmit.Invoke(m_Text);
            DeactivateInputField();
        }

        // Cancelling puts the text back as it was when the field took the focus.
        public virtual void OnCancel(BaseEventData eventData)
        {
            if (!m_AllowInput) return;
            text = m_OriginalText;
            DeactivateInputField();
        }

        protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }

        protected override void OnDisable() { DeactivateInputField(); base.OnDisable(); }
    }
}
