using APIs.DragAndDrop;
using UnityEngine;

/// <summary>A cuckoo egg placed on the map, known by its id; its controller hatches it.</summary>
public partial class EggSpawn : MonoBehaviour
{
    public string Id;
    public EggController eggController;
}

/// <summary>The egg's interaction and hatch animation.</summary>
public class EggController : MonoBehaviour
{
    private static readonly int Hatch = Animator.StringToHash("Hatch");

    public Interactable interactableHandle;
    public Animator animator;

    public void AnimateHatch() => animator.SetTrigger(Hatch);
}
