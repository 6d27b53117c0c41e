/*
 * Bounds for one setting, as float arrays of minimums, maximums and recommended values, with
 * overrides for the recommended values.
 */
using System;
using Handlers;
using SettingsHandler = Handlers.SettingsHandler;

namespace Objects;

[Serializable]
public class SettingLimit
{
	public float[] minValues;

	public float[] maxValues;

	public float[] recommendedValues;

	public SettingsHandler.ServerSettingDefaultOverride[] recommendedValuesOverrides;
}
