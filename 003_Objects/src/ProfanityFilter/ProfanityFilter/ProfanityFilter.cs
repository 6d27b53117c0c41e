namespace ProfanityFilter.ProfanityFilter
{
    /// <summary>
    /// The filter the name and room panels hold; its allowed words are an AllowList.
    /// </summary>
    public class ProfanityFilter
    {
    }
}
