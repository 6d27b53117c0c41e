using UnityEngine.UI;

namespace Handlers.PrefabAttachedHandlers
{
    public partial class UIMapHandler
    {
        /// <summary>Keeps each special blip of the panel where its twin on the minimap is, shown while the twin is.</summary>
        private void ManageSpecialBlips()
        {
            foreach ((Image miniMapBlip, Image uiBlip) in miniMapHandlerObj.SpecialBlipPairs)
            {
                if (miniMapBlip == null || uiBlip == null)
                    continue;
                uiBlip.gameObject.SetActive(miniMapBlip.gameObject.activeSelf);
                uiBlip.transform.localPosition = miniMapBlip.transform.localPosition;
            }
        }
    }
}
