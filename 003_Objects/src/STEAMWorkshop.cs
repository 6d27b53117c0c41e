/// <summary>The Steam workshop's settings the shop shares.</summary>
public static class STEAMWorkshop
{
    /// <summary>Seconds before the poster and shop lists may be refreshed again.</summary>
    public const float POSTER_LIST_REFRESH_TIME = 60f;
}
