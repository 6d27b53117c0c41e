using UnityEngine;

public partial class PlasmaBeamHandler
{
    /// <summary>
    /// Aims the beam at a world x: its end keeps the creature's y and z, as SetBeamPositions puts
    /// it, and the beam shows.
    /// </summary>
    public void SetBeamEndPosition(float x)
    {
        Vector3 startPos = gameObject.transform.position;
        lineRenderer.SetPosition(1, new Vector3(x, startPos.y, startPos.z));
        lineRenderer.enabled = true;
    }

    /// <summary>Stops the beam: it is no longer drawn.</summary>
    public void StopBeam()
    {
        lineRenderer.enabled = false;
    }
}
