using System;
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;

namespace APIs.DragAndDrop
{
    /// <summary>
    /// Decides whether a dragged card may be dropped on a target: a drop is taken when one of the
    /// predicates registered for the target's kind accepts it.
    /// </summary>
    public static class DragAndDropManager
    {
        private static readonly List<Func<BodyHandler, bool>> bodyPredicates = new List<Func<BodyHandler, bool>>();
        private static readonly List<Func<PlayableEntity, bool>> entityPredicates = new List<Func<PlayableEntity, bool>>();
        private static readonly List<Func<Interactable, bool>> interactablePredicates = new List<Func<Interactable, bool>>();

        public static void RegisterAddPredicate(Func<BodyHandler, bool> predicate) => bodyPredicates.Add(predicate);
        public static void RegisterAddPredicate(Func<PlayableEntity, bool> predicate) => entityPredicates.Add(predicate);
        public static void RegisterAddPredicate(Func<Interactable, bool> predicate) => interactablePredicates.Add(predicate);

        public static void UnregisterAddPredicate(Func<BodyHandler, bool> predicate) => bodyPredicates.Remove(predicate);
        public static void UnregisterAddPredicate(Func<PlayableEntity, bool> predicate) => entityPredicates.Remove(predicate);
        public static void UnregisterAddPredicate(Func<Interactable, bool> predicate) => interactablePredicates.Remove(predicate);

        public static bool CanAdd(BodyHandler target) => Any(bodyPredicates, target);
        public static bool CanAdd(PlayableEntity target) => Any(entityPredicates, target);
        public static bool CanAdd(Interactable target) => Any(interactablePredicates, target);

        private static bool Any<T>(List<Func<T, bool>> predicates, T target)
        {
            // Every predicate runs (they may act on the drop), and the drop is taken if one accepts it.
            bool accepted = false;
            foreach (var predicate in predicates.ToArray()) accepted |= predicate(target);
            return accepted;
        }
    }
}
