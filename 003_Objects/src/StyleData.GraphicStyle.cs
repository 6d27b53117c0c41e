using System.Collections.Generic;
using UnityEngine.UI;

public partial class StyleData
{
    public partial class GraphicStyle
    {
        /// <summary>Which kind of graphic this is, which picks the StyleHandler that styles it.</summary>
        public EGraphicTarget Target;

        /// <summary>Styled per map by the map styling rather than by a general category.</summary>
        public bool IsMapGraphic;

        /// <summary>The graphics that take this style.</summary>
        public List<Graphic> Handlers = new();
    }
}
