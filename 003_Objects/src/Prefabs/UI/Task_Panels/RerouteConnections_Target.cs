using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// A target of the reroute panel. A node given to it takes its first child: the child shows
    /// in the node's colour (so a wire of that colour matches it) and keeps the pair's index.
    /// </summary>
    public class RerouteConnections_Target : MonoBehaviour
    {
        /// <summary>The index of the node pair given to the target; -1 while it has none.</summary>
        public int PairIndex { get; private set; } = -1;

        public void GenerateNode(GameObject node, int pairIndex)
        {
            PairIndex = pairIndex;
            GameObject marker = transform.GetChild(0).gameObject;
            RawImage markerImage = marker.GetComponent<RawImage>();
            RawImage nodeImage = node.GetComponent<RawImage>();
            if (markerImage != null && nodeImage != null)
                markerImage.color = nodeImage.color;
            marker.SetActive(true);
        }
    }
}
