using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>A command to the game, with its data.</summary>
    public class BaseCommand
    {
        public readonly CommandType type;
        public readonly string data;

        public BaseCommand(CommandType type, string data = null)
        {
            this.type = type;
            this.data = data;
        }
    }

    /// <summary>
    /// Runs the game's commands: equipping cosmetics ("/"-separated ids, one per slot; "default"
    /// leaves a slot as it is).
    /// </summary>
    public static class CommandProcessor
    {
        /// <summary>The cosmetics equipped by commands, by slot.</summary>
        public static readonly Dictionary<int, string> equippedCosmetics = new Dictionary<int, string>();

        /// <summary>Raised for each command run.</summary>
        public static event Action<BaseCommand> OnCommandProcessed;

        public static void ProcessCommand(BaseCommand command)
        {
            if (command.type == CommandType.EquipCosmetic && command.data != null)
            {
                string[] slots = command.data.Split('/');
                for (int i = 0; i < slots.Length; i++)
                    if (slots[i] != "default")
                        equippedCosmetics[i] = slots[i];
            }
            OnCommandProcessed?.Invoke(command);
        }
    }

    /// <summary>
    /// The command that opens the name screen for the players given ("ME" for the local one), for a
    /// player whose name is incomplete.
    /// </summary>
    public class OpenNameScreenCommand
    {
        public readonly int priority;
        public readonly string[] targets;

        /// <summary>Raised when the name screen is opened, with the players it is for.</summary>
        public static event Action<string[]> OnOpenNameScreen;

        public OpenNameScreenCommand(int priority, string[] targets)
        {
            this.priority = priority;
            this.targets = targets;
        }

        /// <summary>Whether the command names at least one player.</summary>
        public bool validate() => targets != null && targets.Length > 0;

        public void Execute()
        {
            Debug.Log($"[OpenNameScreenCommand] name screen for {string.Join(", ", targets)}");
            OnOpenNameScreen?.Invoke(targets);
        }
    }
}
