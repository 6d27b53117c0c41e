using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ray from the screen into the scene: the screen point it starts from, the world point it
/// reaches, the collider there (if any) and a distance the caller measures; with a canvas's
/// raycaster, screen distances are measured in that canvas's units.
/// </summary>
public partial class Raycast
{
    public Vector2 screenPosition;
    public Vector3 point;
    public Collider2D collider;
    public float distance;

    private GraphicRaycaster raycaster;

    /// <summary>Measures in the units of the raycaster's canvas; hands back this ray.</summary>
    public Raycast FromRaycaster(GraphicRaycaster graphicRaycaster)
    {
        raycaster = graphicRaycaster;
        return this;
    }

    /// <summary>The distance between two screen points, in the canvas's units (screen pixels without a canvas).</summary>
    public float ScreenPointsToDistance(Vector2 from, Vector2 to)
    {
        Canvas canvas = raycaster != null ? raycaster.GetComponent<Canvas>() : null;
        float scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
        return Vector2.Distance(from, to) / scale;
    }
}

/// <summary>Casts rays from the mouse into the scene through the main camera.</summary>
public static class Raycaster
{
    /// <summary>
    /// Casts one ray from the mouse: fills the hit's screen point, the world point under it (on the
    /// camera's plane z = 0) and the 2D collider there; false when there is no camera to cast from.
    /// </summary>
    public static bool SingleRayFromMouse(ref Raycast hit)
    {
        Camera camera = Camera.main;
        if (camera == null)
            return false;
        hit ??= new Raycast();
        hit.screenPosition = Input.mousePosition;
        Vector3 world = camera.ScreenToWorldPoint(new Vector3(hit.screenPosition.x, hit.screenPosition.y, -camera.transform.position.z));
        hit.point = new Vector3(world.x, world.y, 0f);
        hit.collider = Physics2D.OverlapPoint(hit.point);
        hit.distance = Vector3.Distance(camera.transform.position, hit.point);
        return true;
    }
}
