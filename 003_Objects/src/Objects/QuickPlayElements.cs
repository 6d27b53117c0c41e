/*
 * Quick play settings: an on/off flag, a minimum version string, the offered game modes and the
 * available languages.
 */
using System;

namespace Objects;

[Serializable]
public class QuickPlayElements
{
	public bool QuickPlayEnabled;

	public string MinQuickPlayVersion;

	public QPGameMode[] QuickPlayGameModeList;

	public string[] QuickPlayAvailableLanguages;

	public bool IsEnabled()
	{
		return false;
	}
}
