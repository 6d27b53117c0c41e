/*
 * At Start, if buildOnStart is set, colors each listed graphic with the style StyleManager returns
 * for this handler's category and that graphic's style type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class StyleHandler : MonoBehaviour
{
    [SearchableEnum]
    public StyleData.EStyleCategory styleCategory;
    public List<StyleData.GraphicStyle> graphicsToStyle;
    public bool buildOnStart;

    private void Start()
    {
        if (!buildOnStart)
            return;

        foreach(var graphicStyle in graphicsToStyle)
        {
            graphicStyle.graphic.color = StyleManager.Instance.GetStyle(styleCategory, graphicStyle.styleType).color;
        }
    }
}
