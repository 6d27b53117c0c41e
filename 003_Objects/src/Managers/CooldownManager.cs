using System;
using System.Collections;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// A running cooldown's progress: the share of it still to go (1 at the start, 0 at the end).
    /// </summary>
    public class CooldownProgress
    {
        public float Remaining;
    }

    /// <summary>
    /// Builds cooldowns that tell their progress as they run.
    /// </summary>
    public static class CooldownManager
    {
        /// <summary>Runs for the seconds given, calling onTick with the progress every frame (and once at the end).</summary>
        public static IEnumerator BuildCooldown(float seconds, Action<CooldownProgress> onTick)
        {
            var progress = new CooldownProgress { Remaining = 1f };
            for (float t = 0f; t < seconds; t += Time.deltaTime)
            {
                progress.Remaining = seconds > 0f ? 1f - t / seconds : 0f;
                onTick?.Invoke(progress);
                yield return null;
            }

            progress.Remaining = 0f;
            onTick?.Invoke(progress);
        }
    }

    /// <summary>
    /// The preset animations.
    /// </summary>
    public static class AnimationsPresetsHandler
    {
        /// <summary>The text animations.</summary>
        public static class TXT
        {
            /// <summary>Fades the text's colour from one colour to the other over the seconds given.</summary>
            public static IEnumerator TextColorTransition(TMP_Text text, Color from, Color to, float seconds)
            {
                for (float t = 0f; t < seconds && text != null; t += Time.deltaTime)
                {
                    text.color = Color.Lerp(from, to, t / seconds);
                    yield return null;
                }

                if (text != null) text.color = to;
            }
        }
    }

    /// <summary>
    /// A message a role sends to the scenery: actions run after a delay, some times over, for
    /// every player or for one player only.
    /// </summary>
    public class RoleMessage
    {
        public readonly List<RoleMessage> Parts = new List<RoleMessage>();
        public float Delay;
        public int Times = 1;
        public PlayableEntity OnlyFor;
        public Action<object> Action;

        /// <summary>Runs the message (and its parts) for the sender.</summary>
        public void Run(PlayableEntity sender)
        {
            foreach (var part in Parts) part.Run(sender);
            if (Action == null) return;
            if (OnlyFor != null && !OnlyFor.IsLocal) return;
            for (int i = 0; i < Mathf.Max(1, Times); i++)
                Coroutines.Delay(() => Action(sender), Delay * (i + 1));
        }
    }

    /// <summary>
    /// Builds the scenery's messages.
    /// </summary>
    public static class SceneryUtils
    {
        public static class RoleMessages
        {
            /// <summary>One message made of the parts.</summary>
            public static RoleMessage CombineMessage(params RoleMessage[] parts)
            {
                var message = new RoleMessage { Times = 0 };
                message.Parts.AddRange(parts);
                return message;
            }

            /// <summary>Runs the action after the delay (seconds), the times given, for every player.</summary>
            public static RoleMessage Function(float delay, int times, Action<object> action) =>
                new RoleMessage { Delay = delay, Times = times, Action = action };

            /// <summary>Runs the action after the delay (seconds), the times given (once for 0), for the one player only.</summary>
            public static RoleMessage OneWayExecution(float delay, int times, PlayableEntity onlyFor, Action<object> action) =>
                new RoleMessage { Delay = delay, Times = Math.Max(1, times), OnlyFor = onlyFor, Action = action };
        }
    }
}
