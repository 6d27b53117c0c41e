public partial class GenericUIHandler
{
    /// <summary>Opens (shows) or closes (hides) the panel.</summary>
    public void Toggle(bool open) => gameObject.SetActive(open);

    public bool IsActive() => gameObject.activeInHierarchy;
}
