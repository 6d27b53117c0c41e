using System;
using Handlers;

namespace Objects;

/// <summary>
/// Bounds and recommended values for one setting, stored as float arrays plus server default
/// overrides.
/// </summary>
[Serializable]
public class SettingLimit
{
	public float[] minValues;

	public float[] maxValues;

	public float[] recommendedValues;

	public SettingsHandler.ServerSettingDefaultOverride[] recommendedValuesOverrides;
}
