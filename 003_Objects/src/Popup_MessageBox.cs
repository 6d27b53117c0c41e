/// <summary>Shows a message in the game's message box, with one button that closes it.</summary>
public static class Popup_MessageBox
{
	public static void Show(string title, string message)
	{
		MessageBox box = MessageBox.Instance;
		if (box == null)
			return;
		box.InitializeFields(title, message, "OK", null, null, null);
		box.gameObject.SetActive(true);
	}
}
