/*
 * Serializable pair of a game mode and its recommended setting values.
 */
using System;
using Handlers.SettingsHandler;

namespace Handlers.SettingsHandler;

[System.Serializable]
public class ServerSettingDefaultOverride
{
    public EGameMode gameMode;

    public float[] recommendedValuesOverride;
}
