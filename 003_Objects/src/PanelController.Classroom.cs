using UnityEngine;

public static partial class PanelController
{
    /// <summary>The panel the player works: the classroom it is shown in.</summary>
    public static readonly ClassroomPanel Panel = new ClassroomPanel();

    /// <summary>The classroom around the open panel.</summary>
    public class ClassroomPanel
    {
        private Teacher found;

        /// <summary>The classroom's teacher (the one in the scene).</summary>
        public Teacher teacher => found != null ? found : found = Object.FindObjectOfType<Teacher>();
    }
}
