/// <summary>
/// One shared instance of a data class, made when first asked for.
/// </summary>
public static class SVSingleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance => instance ??= new T();
}
