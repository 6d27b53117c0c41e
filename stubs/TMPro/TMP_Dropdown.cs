// Stand-in for TextMeshPro's TMP_Dropdown: keeps the options and the chosen one, shows the choice on
// its caption, and on Show builds the open list from a copy of its template (one item a option),
// with a blocker behind it (both over the rest of the root canvas); choosing an item sets the value and closes the list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        protected internal class DropdownItem : MonoBehaviour, ICancelHandler
        {
            public TMP_Text text { get; set; }
            public Image image { get; set; }
            public RectTransform rectTransform => transform as RectTransform;
            public Toggle toggle { get; set; }

            public virtual void OnCancel(BaseEventData eventData)
            {
                TMP_Dropdown dropdown = GetComponentInParent<TMP_Dropdown>();
                if (dropdown != null) dropdown.Hide();
            }
        }

        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
            public Sprite image { get; set; }
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        [Serializable]
        public class OptionDataList
        {
            public List<OptionData> options { get; set; } = new List<OptionData>();
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private RectTransform m_Template;
        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private Image m_CaptionImage;
        [SerializeField] private TMP_Text m_ItemText;
        [SerializeField] private Image m_ItemImage;
        [SerializeField] private int m_Value;
        [SerializeField] private OptionDataList m_Options = new OptionDataList();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        private GameObject m_Dropdown;
        private GameObject m_Blocker;
        private readonly List<DropdownItem> m_Items = new List<DropdownItem>();

        public RectTransform template { get => m_Template; set => m_Template = value; }
        public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public TMP_Text itemText { get => m_ItemText; set => m_ItemText = value; }
        public Image itemImage { get => m_ItemImage; set => m_ItemImage = value; }
        public List<OptionData> options { get => m_Options.options; set { m_Options.options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public int value { get => m_Value; set => SetValue(value); }

        public void SetValueWithoutNotify(int input) { SetValue(input, false); }

        private void SetValue(int value, bool sendCallback = true)
        {
            if (value == m_Value || options.Count == 0) return;
            m_Value = Mathf.Clamp(value, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        // The caption shows the chosen option.
        public void RefreshShownValue()
        {
            OptionData data = options.Count > 0 && m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data != null && data.text != null ? data.text : string.Empty;
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data?.image;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        public void AddOptions(List<OptionData> options) { this.options.AddRange(options); RefreshShownValue(); }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options) this.options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void AddOptions(List<Sprite> options)
        {
            foreach (Sprite option in options) this.options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        protected override void Start() { base.Start(); RefreshShownValue(); }

        protected override void OnDisable() { ImmediateDestroyDropdownList(); base.OnDisable(); }

        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }
        public virtual void OnSubmit(BaseEventData eventData) { Show(); }
        public virtual void OnCancel(BaseEventData eventData) { Hide(); }

        /// <summary>
        /// Items keep the template's layout and appear at once here, and a missing template is
        /// passed over silently; TextMeshPro also sizes the list to its items, keeps it inside the
        /// canvas, fades it in and logs an error for a template it cannot use.
        /// </summary>
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Dropdown != null || m_Template == null) return;
            Canvas rootCanvas = GetComponentInParent<Canvas>()?.rootCanvas;

            m_Template.gameObject.SetActive(true);
            m_Dropdown = CreateDropdownList(m_Template.gameObject);
            m_Dropdown.name = "Dropdown List";
            m_Dropdown.SetActive(true);
            m_Dropdown.transform.SetParent(m_Template.parent, false);

            // The template's toggle is the pattern of every item.
            Toggle itemToggle = m_Dropdown.GetComponentInChildren<Toggle>(true);
            m_Items.Clear();
            if (itemToggle != null)
            {
                for (int i = 0; i < options.Count; i++)
                {
                    DropdownItem item = AddItem(options[i], i == value, itemToggle.gameObject);
                    item.toggle.onValueChanged.AddListener(isOn => OnSelectItem(item.toggle));
                }
                itemToggle.gameObject.SetActive(false);
            }
            m_Template.gameObject.SetActive(false);
            m_Blocker = CreateBlocker(rootCanvas);
            // The list lies over its blocker, both over the rest of the canvas (Unity gives them canvases sorted so).
            if (rootCanvas != null) m_Dropdown.transform.SetParent(rootCanvas.transform, true);
        }

        private DropdownItem AddItem(OptionData data, bool selected, GameObject itemTemplate)
        {
            GameObject copy = Instantiate(itemTemplate, itemTemplate.transform.parent, false);
            copy.SetActive(true);
            copy.name = "Item " + m_Items.Count + (data.text != null ? ": " + data.text : "");
            DropdownItem item = copy.GetComponent<DropdownItem>() ?? copy.AddComponent<DropdownItem>();
            item.toggle = copy.GetComponent<Toggle>();
            item.text = copy.GetComponentInChildren<TMP_Text>(true);
            item.image = m_ItemImage != null ? copy.transform.Find(m_ItemImage.name)?.GetComponent<Image>() : null;
            if (item.text != null) item.text.text = data.text;
            if (item.image != null) { item.image.sprite = data.image; item.image.enabled = data.image != null; }
            item.toggle.SetIsOnWithoutNotify(selected);
            m_Items.Add(item);
            return item;
        }

        private void OnSelectItem(Toggle toggle)
        {
            if (!toggle.isOn) toggle.SetIsOnWithoutNotify(true);
            int selectedIndex = m_Items.FindIndex(item => item.toggle == toggle);
            if (selectedIndex >= 0) value = selectedIndex;
            Hide();
        }

        // A full-screen object under the list on the root canvas: clicking it closes the list. It covers the root
        // canvas's pixel rectangle (an overlay canvas's world space is the screen's pixels).
        protected virtual GameObject CreateBlocker(Canvas rootCanvas)
        {
            var blocker = new GameObject("Blocker", typeof(RectTransform));
            if (rootCanvas != null) blocker.transform.SetParent(rootCanvas.transform, false);
            var rect = (RectTransform)blocker.transform;
            Rect screen = rootCanvas != null ? rootCanvas.pixelRect : new Rect(0f, 0f, Screen.width, Screen.height);
            rect.sizeDelta = screen.size;
            rect.position = screen.center;
            blocker.AddComponent<Image>().color = Color.clear;
            blocker.AddComponent<Button>().onClick.AddListener(Hide);
            return blocker;
        }

        protected virtual void DestroyBlocker(GameObject blocker) { Destroy(blocker); }

        protected virtual GameObject CreateDropdownList(GameObject template) => Instantiate(template);

        protected virtual void DestroyDropdownList(GameObject dropdownList) { Destroy(dropdownList); }

        /// <summary>
        /// The list is destroyed at once here; TextMeshPro fades it out and destroys it after a
        /// short delay.
        /// </summary>
        public void Hide()
        {
            if (m_Dropdown == null) return;
            ImmediateDestroyDropdownList();
            if (IsActive()) Select();
        }

        private void ImmediateDestroyDropdownList()
        {
            m_Items.Clear();
            if (m_Dropdown != null) DestroyDropdownList(m_Dropdown);
            if (m_Blocker != null) DestroyBlocker(m_Blocker);
            m_Dropdown = null;
            m_Blocker = null;
        }
    }
}
