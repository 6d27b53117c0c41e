using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>The NPC as the NPC manager drives it: its data, its model, its walk and its speech bubble.</summary>
    public partial class NPCHandler
    {
        private const float BUBBLE_DURATION = 3f;

        /// <summary>The NPC's model (the object its looks are drawn on).</summary>
        public GameObject npcModel;

        public NPCMovementHandler movementHandler;

        [SerializeField] private GameObject bubble;
        [SerializeField] private TMP_Text bubbleText;

        private Coroutine bubbleRoutine;

        /// <summary>The NPC the handler shows; its object goes by the NPC's name (the NPC events find it by that name).</summary>
        public NPC NPCData
        {
            get => npcData;
            set
            {
                npcData = value;
                if (value != null && !string.IsNullOrEmpty(value.name))
                    name = value.name;
            }
        }

        /// <summary>The NPC says the message in its bubble for a few seconds.</summary>
        public void TriggerBubbleMessage(string message)
        {
            if (bubble == null || bubbleText == null)
                return;
            bubbleText.text = message;
            bubble.SetActive(true);
            if (bubbleRoutine != null)
                StopCoroutine(bubbleRoutine);
            bubbleRoutine = StartCoroutine(HideBubble());
        }

        private IEnumerator HideBubble()
        {
            yield return new WaitForSeconds(BUBBLE_DURATION);
            bubble.SetActive(false);
            bubbleRoutine = null;
        }
    }

    /// <summary>Finds an NPC's way through points: straight from each to the next.</summary>
    public class NPCPathfinder
    {
        public List<Vector3> CalculatePath(Vector3[] points) => new List<Vector3>(points);
    }

    /// <summary>Walks an NPC along its path, at its speed, from the first point to the last.</summary>
    public class NPCMovementHandler : MonoBehaviour
    {
        [SerializeField] private float speed = 2f;

        public readonly NPCPathfinder Pathfinder = new NPCPathfinder();

        private Vector3[] path = new Vector3[0];
        private int next;

        public void SetPath(Vector3[] newPath)
        {
            path = newPath ?? new Vector3[0];
            next = 0;
        }

        private void Update()
        {
            if (next >= path.Length)
                return;
            transform.position = Vector3.MoveTowards(transform.position, path[next], speed * Time.deltaTime);
            if ((transform.position - path[next]).sqrMagnitude < 0.0001f)
                next++;
        }
    }
}
