using System.Collections.Generic;
using HTooltip;

/// <summary>
/// The tooltips' texts: each tooltip's translation key and the values put into it.
/// </summary>
public static class LocalizedTooltipProperties
{
    /// <summary>
    /// A tooltip's text: its key and values.
    /// </summary>
    public class TooltipText
    {
        public string key;
        public string[] values;

        /// <summary>The key's text in the current language with the values put in ({0}, {1}...).</summary>
        public string Text => string.Format(Managers.LocalizationManager.Ins.GetEntry(key, key), values);
    }

    public static readonly Dictionary<HTooltipEvent, TooltipText> Tooltips = new Dictionary<HTooltipEvent, TooltipText>();

    public static void SetTooltip(HTooltipEvent tooltip, string key, string value) => SetTooltip(tooltip, key, new[] { value });

    public static void SetTooltip(HTooltipEvent tooltip, string key, string[] values)
    {
        if (tooltip != null)
            Tooltips[tooltip] = new TooltipText { key = key, values = values };
    }
}
