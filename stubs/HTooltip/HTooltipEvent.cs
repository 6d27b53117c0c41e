// Stand-in for the HTooltip add-on: the tooltip trigger component, a plain component (no tooltip is drawn).
using UnityEngine;

namespace HTooltip
{
    public class HTooltipEvent : MonoBehaviour { }
}
