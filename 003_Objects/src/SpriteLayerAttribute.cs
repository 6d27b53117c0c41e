/*
 * Data-free property attribute; only its type carries meaning.
 */
using UnityEngine;

public class SpriteLayerAttribute : PropertyAttribute
{
}
