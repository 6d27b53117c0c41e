using System;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>
    /// What a task declares to the player: its keyword (such as DEPOSIT) and the instruction
    /// values its IO shows.
    /// </summary>
    [Serializable]
    public class TaskDeclaration
    {
        /// <summary>A word the task shows.</summary>
        [Serializable]
        public class Keyword
        {
            public string Text;
        }

        /// <summary>A value of the task's instruction.</summary>
        [Serializable]
        public class Instruction
        {
            public string Value;
        }

        public Keyword keyword1 = new Keyword();
        public Instruction IOInstruction3 = new Instruction();
    }
}
