using UnityEngine;

/// <summary>The scene component that holds the device permissions voice chat needs (the microphone).</summary>
public class PermissionsHandler : MonoBehaviour
{
}
