// Stands in for UnityEngine.GUIUtility (IMGUI): the system clipboard, kept in this process.
namespace UnityEngine
{
    public static class GUIUtility
    {
        /// <summary>The text on the clipboard (this process's own; nothing is shared with the OS).</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }
}
