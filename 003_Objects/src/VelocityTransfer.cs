/*
 * A component whose 2D trigger enter and exit handlers do nothing.
 */
using UnityEngine;

public class VelocityTransfer : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
	}

	private void OnTriggerExit2D(Collider2D other)
	{
	}

	public VelocityTransfer()
	{
	}
}
