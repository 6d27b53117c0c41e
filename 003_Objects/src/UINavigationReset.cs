/// <summary>Locks the menu's navigation (while a panel such as the filters is open over it).</summary>
public class UINavigationReset : Singleton<UINavigationReset>
{
    public bool Locked { get; private set; }

    public void Lock() => Locked = true;

    public void Unlock() => Locked = false;
}
