/*
 * Serializable spawn point and direction. MQToxicRiver applies direction.z as a rigidbody rotation
 * in degrees.
 */
using System;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

[Serializable]
public partial struct ObjectSpawnPosition
{
	public Vector2 position;

	public Vector3 direction;

	public ObjectSpawnPosition(Vector2 position_, Vector3 direction_)
	{
		position = position_;
		direction = direction_;
	}
}
