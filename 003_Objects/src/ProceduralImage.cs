using UnityEngine.UI;

/// <summary>
/// An image drawn with rounded corners.
/// </summary>
public class ProceduralImage : Image
{
    public float cornerRadius;
}
