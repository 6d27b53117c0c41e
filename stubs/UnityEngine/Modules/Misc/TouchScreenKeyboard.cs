// Stand-in for the Unity engine: the on-screen keyboard; this machine has no touch screen.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public static bool isSupported => false;
    }
}
