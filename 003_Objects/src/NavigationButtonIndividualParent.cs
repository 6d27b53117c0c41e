using UnityEngine;

/// <summary>
/// Marks a group of buttons the gamepad navigates on its own; turning it off takes the group out of
/// the navigation.
/// </summary>
public class NavigationButtonIndividualParent : MonoBehaviour
{
}
