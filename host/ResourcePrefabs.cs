using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The prefabs that the game loads from its Resources folder by name, as the build's assets hold them: the sensor's
    /// radar overlay (a mask with the detection radius's image) and the hitman's cross hair (a text). They lie under an
    /// inactive holder, so only their copies run.
    /// </summary>
    public static class ResourcePrefabs
    {
        public static void Add()
        {
            var assets = new GameObject("Resources");
            assets.SetActive(false);
            Object.DontDestroyOnLoad(assets);

            var overlay = new GameObject("RadarSensorOverlay", typeof(RectTransform));
            overlay.transform.SetParent(assets.transform, false);
            overlay.AddComponent<RectMask2D>();
            var radius = new GameObject("Radius", typeof(RectTransform));
            radius.transform.SetParent(overlay.transform, false);
            radius.AddComponent<Image>();
            Resources.Add("HUD/RadarSensorOverlay", overlay);

            var crossHair = new GameObject("HitmanCrossHair");
            crossHair.transform.SetParent(assets.transform, false);
            crossHair.AddComponent<TextMeshPro>();
            Resources.Add("Prefabs/HitmanCrossHair", crossHair);
        }
    }
}
