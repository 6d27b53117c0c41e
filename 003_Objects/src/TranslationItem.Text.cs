public partial class TranslationItem
{
    /// <summary>The item as its text (none for no item).</summary>
    public static implicit operator string(TranslationItem item) => item?.text;
}
