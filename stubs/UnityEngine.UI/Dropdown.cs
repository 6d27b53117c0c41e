// Stand-in for Unity's UnityEngine.UI Dropdown: Show puts a copy of the template up as the open list,
// Hide takes it down.
namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [SerializeField] private RectTransform m_Template;
        private GameObject m_Dropdown;

        public RectTransform template { get => m_Template; set => m_Template = value; }
        public bool IsExpanded => m_Dropdown != null;

        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Dropdown != null || m_Template == null) return;
            m_Dropdown = Instantiate(m_Template.gameObject, transform, false);
            m_Dropdown.name = "Dropdown List";
            m_Dropdown.SetActive(true);
        }

        public void Hide()
        {
            if (m_Dropdown != null) Destroy(m_Dropdown);
            m_Dropdown = null;
        }
    }
}
