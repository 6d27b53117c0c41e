using System.Collections.Generic;
using Handlers.GameHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class TutorialManager
    {
        /// <summary>The guide that talks the player through the tutorial (null while none is shown).</summary>
        public TutorialClippy clippyInstance;

        /// <summary>Whether the dialogue has been moved through (the guide goes on from the machines).</summary>
        public bool MoveThroughDialogue;

        /// <summary>Whether the players are shuffled when the tutorial picks one.</summary>
        public bool ShufflePlayers;

        /// <summary>The tutorial's check the host resolves next.</summary>
        public EClippyTutorialState CheckStateMachine;

        /// <summary>The task (by its parent's name) the tutorial farms.</summary>
        public string TutorialFarmingTask;

        public GameModeSetup_Tutorial Setup => setup;

        /// <summary>The spawn handler of the tutorial's players.</summary>
        public MonoBehaviour MainSpawnHandler => FindObjectOfType<SpawnHandler_TutorialOrSandbox>();

        /// <summary>
        /// The guide of the tutorial: its state, and the lines it says for that state once
        /// populated; killed, it says nothing more.
        /// </summary>
        public class TutorialClippy
        {
            public enum EGuideState
            {
                Introduction,
                MachinesIn,
                TasksIn
            }

            public TutorialClippy(bool randomiseEggs) => RandomiseEggs = randomiseEggs;

            public bool RandomiseEggs { get; }

            public EGuideState GuideState { get; set; }

            public bool IsAlive { get; private set; } = true;

            /// <summary>The text keys of the lines the guide says now.</summary>
            public List<string> Lines { get; } = new List<string>();

            /// <summary>Fills the guide's lines for its state (and the end of the round's line when the round ends).</summary>
            public void PopulateClippy(bool endRound)
            {
                Lines.Clear();
                Lines.Add($"TUTORIAL/CLIPPY/{GuideState}");
                if (RandomiseEggs)
                    Lines.Add("TUTORIAL/CLIPPY/RANDOM_EGGS");
                if (endRound)
                    Lines.Add("TUTORIAL/CLIPPY/END_ROUND");
            }

            /// <summary>The guide goes: its lines are dropped (at once, or after the dialogue was moved through).</summary>
            public void KillClippy(bool movedThroughDialogue, bool instant)
            {
                IsAlive = false;
                if (instant || movedThroughDialogue)
                    Lines.Clear();
            }
        }
    }
}
