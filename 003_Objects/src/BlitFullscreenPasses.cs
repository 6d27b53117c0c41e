using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>The material a fullscreen pass draws with, which can be overridden.</summary>
public class PassMaterial
{
    public Material overrideMaterial;
}

/// <summary>A volume setting that masks the screen with a material (the map's mask).</summary>
public class BlitFullscreenMask : VolumeComponent
{
    public readonly PassMaterial passMaterial = new PassMaterial();
}

/// <summary>A render pass that draws the screen through a material in pixel space.</summary>
public class BlitFullscreenPixelSpace : ScriptableRenderPass
{
    public Material Material { get; private set; }

    public void LoadMaterial(Material material) => Material = material;
}

/// <summary>Puts an entity's sprites on the sorting layer the screen's blit expects.</summary>
public class SortingGroupRenderSwapper : MonoBehaviour
{
    public void SetBlitSortingLayer(string sortingLayer)
    {
        foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
            spriteRenderer.sortingLayerName = sortingLayer;
    }
}

/// <summary>The player's volume levels.</summary>
public class AudioVolumeController : MonoBehaviour
{
    public static AudioVolumeController Instance { get; private set; }

    [Range(0f, 1f)] [SerializeField] private float uiFxVolume = 1f;

    private void Awake() => Instance = this;

    public float GetUIFXVolume() => uiFxVolume;
}
