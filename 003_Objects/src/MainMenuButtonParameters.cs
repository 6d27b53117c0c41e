/*
 * Serializable settings that MainButtonController reads every frame: size selects the layout
 * branch, type the colour set, and isSelected and isTilted the highlighted variant.
 */
using System;

[Serializable]
public class MainMenuButtonParameters
{
    public enum buttonSize { Main, MainSmall, Secondary };
    public enum buttonType { CTA, Normal, Inactive };

    public buttonSize size;
    public buttonType type;
    public bool feathers;
    public string text;
    public bool isSelected;
    public bool isTilted;
    public string TranslationKey;
}
