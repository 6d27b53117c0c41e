/// <summary>The kinds of dialog the shop shows.</summary>
public static class DialogBoxIDs
{
	public const int DIALOG_TYPE_GENERIC_ERROR = 0;

	public const int DIALOG_TYPE_SUCCESS_REFRESH_UNOPENED_OFFERS = 1;
}
