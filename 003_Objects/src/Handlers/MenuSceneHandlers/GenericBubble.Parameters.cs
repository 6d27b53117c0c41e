using System.Linq;

namespace Handlers.MenuSceneHandlers
{
    public partial class GenericBubble
    {
        /// <summary>The parameter line's values (comma-separated numbers, such as a price), as longs.</summary>
        public object[] parameters =>
            (parameterText != null ? parameterText.text : string.Empty).Split(',')
            .Select(value => (object)(long.TryParse(value.Trim(), out long number) ? number : 0L)).ToArray();
    }
}
