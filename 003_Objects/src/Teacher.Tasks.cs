using System;
using System.Linq;
using Objects;
using UnityEngine;

public partial class Teacher
{
    public partial class TeacherSettings
    {
        /// <summary>The scene's first task that matches and is not done yet; none when there is none.</summary>
        public GameTask CurrentGameTask(Func<GameTask, bool> match) =>
            UnityEngine.Object.FindObjectsOfType<GameTask>().FirstOrDefault(task => !task.IsCompleted && (match == null || match(task)));
    }
}
