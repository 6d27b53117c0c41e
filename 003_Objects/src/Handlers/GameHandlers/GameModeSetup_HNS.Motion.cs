using System;
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_HNS
{
	/// <summary>How a motion detection shows on the minimap: its circle's colour.</summary>
	[Serializable]
	public class MotionData
	{
		public Color circleColor = Color.white;
	}

	/// <summary>The circles of what only the fovea saw moving, and of what only the sensor sensed.</summary>
	public MotionData motionFoveaData = new MotionData();
	public MotionData motionSensorData = new MotionData();
}
