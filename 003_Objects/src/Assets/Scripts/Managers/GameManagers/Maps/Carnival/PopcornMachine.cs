using System.Collections;
using System.Collections.Generic;
using APIs.DragAndDrop;
using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// A carnival popcorn machine: it pops for a while once started, and a party starts every
    /// machine at once. A meeting cancels the popping under way.
    /// </summary>
    public class PopcornMachine : MonoBehaviour
    {
        private const string IS_POPPING_BOOL = "IsPopping";

        private static readonly List<PopcornMachine> machines = new List<PopcornMachine>();

        [SerializeField] private Animator animator;
        [SerializeField] private Interactable interactable;
        /// <summary>The seconds one popping lasts.</summary>
        [SerializeField] private float popDuration = 10f;

        private Coroutine popping;

        /// <summary>Whether a party is on (the machines started by it pop).</summary>
        public static bool IsPartyOn { get; private set; }

        /// <summary>Whether the machine is popping now.</summary>
        public bool IsOngoing => popping != null;

        public Interactable Interactable => interactable;

        private void OnEnable() => machines.Add(this);

        private void OnDisable()
        {
            machines.Remove(this);
            CancelIfOngoing();
        }

        /// <summary>Starts the party: every machine pops.</summary>
        public static void StartParty()
        {
            IsPartyOn = true;
            foreach (PopcornMachine machine in machines.ToArray())
                machine.Pop();
        }

        /// <summary>Ends the party: every machine stops popping.</summary>
        public static void StopParty()
        {
            IsPartyOn = false;
            foreach (PopcornMachine machine in machines.ToArray())
                machine.CancelIfOngoing();
        }

        /// <summary>Starts popping for popDuration seconds (nothing when it pops already).</summary>
        public void Pop()
        {
            if (IsOngoing || !isActiveAndEnabled)
                return;
            popping = StartCoroutine(PopRoutine());
        }

        /// <summary>Stops the popping under way, if any.</summary>
        public void CancelIfOngoing()
        {
            if (popping == null)
                return;
            StopCoroutine(popping);
            EndPopping();
        }

        private IEnumerator PopRoutine()
        {
            if (animator != null)
                animator.SetBool(IS_POPPING_BOOL, true);
            yield return new WaitForSeconds(popDuration);
            EndPopping();
        }

        private void EndPopping()
        {
            popping = null;
            if (animator != null)
                animator.SetBool(IS_POPPING_BOOL, false);
        }
    }

    /// <summary>Popcorn machines found among objects, made usable or not at once.</summary>
    public static class PopcornMachineExtensions
    {
        /// <summary>Makes every popcorn machine among the objects usable again, as at its start.</summary>
        public static void ResetInteractable(this Object[] objects) => objects.ToggleInteractable(true);

        /// <summary>Makes every popcorn machine among the objects usable, or not.</summary>
        public static void ToggleInteractable(this Object[] objects, bool interactable)
        {
            foreach (Object obj in objects)
            {
                if (obj is PopcornMachine machine && machine.Interactable != null)
                    machine.Interactable.ForceSetInteractable(interactable);
            }
        }
    }
}
