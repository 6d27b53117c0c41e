using UnityEngine;

namespace Managers
{
    /// <summary>A task's descriptions (such as one for mouse and one for gamepad), one shown at a time.</summary>
    public class TaskDescriptionController : MonoBehaviour
    {
        [SerializeField] private GameObject[] descriptions;

        public int CurrentDescription { get; private set; }

        public void ChangeCurrentDescription(int index)
        {
            CurrentDescription = index;
            for (int i = 0; i < descriptions.Length; i++)
                if (descriptions[i] != null)
                    descriptions[i].SetActive(i == index);
        }
    }
}
