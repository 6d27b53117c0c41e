/*
 * Serializable label source: ControllerTaskUI.ApplyNewLabel looks up translationId and falls back
 * to fallbackText.
 */
using System;

[Serializable]
public class ControllerUITranslation
{
    public string fallbackText;
    public string translationId;
}
