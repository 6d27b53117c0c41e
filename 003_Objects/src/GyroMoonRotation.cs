/*
 * After each frame's updates, eases this rotation toward the inverse of MainClockFrame's rotation,
 * slerping by twice the frame time.
 */
using UnityEngine;

public class GyroMoonRotation : MonoBehaviour
{
	public Transform MainClockFrame;

	private void LateUpdate()
	{
		Quaternion rotation = Quaternion.Inverse(MainClockFrame.rotation);
		Quaternion to = new Quaternion(rotation.x, rotation.y, rotation.z, rotation.w);
		transform.rotation = Quaternion.Slerp(transform.rotation, to, Time.deltaTime * 2f);
	}
}
