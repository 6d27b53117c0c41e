using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A toggle with a navigation per controller and direction (left and right).</summary>
public class Toggle2 : MonoBehaviour
{
	public class DirectionNavigation
	{
		public Navigation Navigation;
	}

	public class ControllerNavigation
	{
		public DirectionNavigation Left = new DirectionNavigation();
		public DirectionNavigation Right = new DirectionNavigation();
	}

	public class ToggleNavigation
	{
		public List<ControllerNavigation> Controllers = new List<ControllerNavigation> { new ControllerNavigation() };
	}

	public ToggleNavigation toggle = new ToggleNavigation();
}
