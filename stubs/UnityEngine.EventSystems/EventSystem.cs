// Stand-in for Unity's UnityEngine.EventSystems: EventSystem keeps the selection, runs the input
// module each frame and raycasts the UI through the enabled raycasters.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();
        public static EventSystem current
        {
            get => m_EventSystems.Count > 0 ? m_EventSystems[0] : null;
            // An event system not yet in the list is put first here; Unity logs an error and
            // leaves current unchanged.
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index > 0) { m_EventSystems.RemoveAt(index); m_EventSystems.Insert(0, value); }
                else if (index < 0 && value != null) m_EventSystems.Insert(0, value);
            }
        }

        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private bool m_sendNavigationEvents = true;
        private GameObject m_CurrentSelected;
        private BaseInputModule m_CurrentInputModule;
        private bool m_SelectionGuard;
        private BaseEventData m_DummyData;

        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }
        public GameObject currentSelectedGameObject => m_CurrentSelected;
        public BaseInputModule currentInputModule => m_CurrentInputModule;
        public bool alreadySelecting => m_SelectionGuard;
        /// <summary>
        /// Always true here; Unity follows whether the application has focus.
        /// </summary>
        public bool isFocused => true;

        private BaseEventData baseEventDataCache => m_DummyData ??= new BaseEventData(this);

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, baseEventDataCache); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected) { m_SelectionGuard = false; return; }
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        public bool IsPointerOverGameObject(int pointerId) => m_CurrentInputModule != null && m_CurrentInputModule.IsPointerOverGameObject(pointerId);

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster module in BaseRaycaster.s_Raycasters.ToArray())
                if (module != null && module.IsActive())
                    module.Raycast(eventData, raycastResults);
            // The ordering skips the cameras' depth, the modules' render order and the sorting
            // layers, which Unity also compares.
            raycastResults.Sort((a, b) =>
            {
                if (a.module != b.module)
                {
                    int order = b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
                    if (order != 0) return order;
                }
                if (a.sortingOrder != b.sortingOrder) return b.sortingOrder.CompareTo(a.sortingOrder);
                if (a.depth != b.depth) return b.depth.CompareTo(a.depth);
                if (a.distance != b.distance) return a.distance.CompareTo(b.distance);
                return a.index.CompareTo(b.index);
            });
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            if (m_CurrentInputModule != null) { m_CurrentInputModule.DeactivateModule(); m_CurrentInputModule = null; }
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        protected override void Start()
        {
            base.Start();
            if (m_CurrentSelected == null && m_FirstSelected != null) SetSelectedGameObject(m_FirstSelected);
        }

        /// <summary>
        /// Only the current module is updated here, and it is processed even on the frame it
        /// becomes current; Unity updates every module and does not process on a frame when the
        /// module changes.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this) return;
            if (m_CurrentInputModule == null || !m_CurrentInputModule.IsActive())
            {
                foreach (BaseInputModule module in GetComponents<BaseInputModule>())
                {
                    if (!module.IsActive() || !module.IsModuleSupported()) continue;
                    m_CurrentInputModule?.DeactivateModule();
                    m_CurrentInputModule = module;
                    module.ActivateModule();
                    break;
                }
            }
            if (m_CurrentInputModule == null) return;
            m_CurrentInputModule.UpdateModule();
            if (m_CurrentInputModule.ShouldActivateModule()) m_CurrentInputModule.Process();
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected readonly Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
        private EventSystem m_EventSystem;
        protected EventSystem eventSystem => m_EventSystem ??= GetComponent<EventSystem>();

        public virtual void Process() { }
        public virtual void UpdateModule() { }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual bool IsModuleSupported() => true;
        public virtual bool ShouldActivateModule() => enabled && gameObject.activeInHierarchy;

        // A pointer is over the UI while the raycast under it last found a UI object.
        public virtual bool IsPointerOverGameObject(int pointerId)
        {
            // A negative id asks about any pointer here; Unity's pointer modules look up only the
            // pointer with that id, where -1 is the left mouse button.
            if (pointerId < 0)
            {
                foreach (PointerEventData data in m_PointerData.Values)
                    if (data.pointerEnter != null) return true;
                return false;
            }
            return m_PointerData.TryGetValue(pointerId, out PointerEventData pointer) && pointer.pointerEnter != null;
        }
    }

    // No pointer device is read here: moves, clicks and submits reach the UI through ExecuteEvents.
    public class StandaloneInputModule : BaseInputModule
    {
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public virtual int sortOrderPriority => int.MinValue;

        protected override void OnEnable() { base.OnEnable(); s_Raycasters.Add(this); }
        protected override void OnDisable() { s_Raycasters.Remove(this); base.OnDisable(); }
    }
}
