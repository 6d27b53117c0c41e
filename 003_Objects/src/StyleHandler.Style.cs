using UnityEngine.UI;

public partial class StyleHandler
{
    /// <summary>
    /// Colours the graphic, and every graphic of its Handlers, with the manager's style of its type in the
    /// category; a category or type without a style leaves them as they are.
    /// </summary>
    public void Style(StyleManager instance, StyleData.GraphicStyle graphic, StyleData.EStyleCategory category)
    {
        StyleData.Style style = instance.GetStyle(category, graphic.styleType);
        if (style.Equals(default(StyleData.Style)))
            return;

        if (graphic.graphic != null)
            style.SetStyle(graphic.graphic);

        foreach (Graphic target in graphic.Handlers)
        {
            if (target != null)
                style.SetStyle(target);
        }
    }
}
