/// <summary>
/// A scene-wide behaviour that runs coroutines for objects that may be switched off before the
/// coroutine ends.
/// </summary>
public class SharedMonoBehaviour : Singleton<SharedMonoBehaviour>
{
}
