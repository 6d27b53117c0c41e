using System;

/// <summary>
/// What a confirm-or-cancel panel asks: its message, its details, and what confirming does.
/// </summary>
public class ConfirmPanelReferenceData
{
	public string confirmActionMessage;

	public string detailedActionMessage;

	public Action confirmAction;
}
