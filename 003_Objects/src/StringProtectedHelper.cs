/// <summary>
/// Text checks that take a missing text as empty.
/// </summary>
public static class StringProtectedHelper
{
	public static bool Contains(string text, string part) => text != null && part != null && text.Contains(part);
}
