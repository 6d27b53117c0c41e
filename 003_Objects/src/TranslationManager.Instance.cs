/// <summary>
/// The translations as an object, for callers that hold one.
/// </summary>
public partial class TranslationManager
{
    public static TranslationManager Instance { get; } = new TranslationManager();
}
