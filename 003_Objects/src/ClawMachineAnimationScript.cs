/*
 * Component whose Start and Update hooks are both empty, so it adds no behaviour.
 */
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClawMachineAnimationScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
