using UnityEngine;
using UnityEngine.UI;

/// <summary>A puff of smoke shown where an object vanished: its image.</summary>
public class Poofable : MonoBehaviour
{
    [SerializeField] private Image image;

    public Image GetImage() => image != null ? image : image = GetComponentInChildren<Image>(true);
}
