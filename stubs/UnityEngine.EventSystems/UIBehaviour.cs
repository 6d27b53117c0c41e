// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, the base of every UI component.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        private bool m_Destroyed;
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { m_Destroyed = true; }
        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => m_Destroyed || this == null;
    }
}
