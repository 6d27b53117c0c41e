using UnityEngine;

/// <summary>Which update scheme the running build follows (by its major version).</summary>
public static class UpdateCheckHandler
{
	public static UpdateVersion GetUpdateVersion()
	{
		string version = Application.version ?? string.Empty;
		int dot = version.IndexOf('.');
		return int.TryParse(dot < 0 ? version : version.Substring(0, dot), out int major) && major >= 2 ? UpdateVersion.VERSION_2 : UpdateVersion.VERSION_1;
	}
}
