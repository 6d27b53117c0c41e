/*
 * Part of LoginGamepadHandler, whose SetBackButton here has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public partial class LoginGamepadHandler : MonoBehaviour
{	
	public void SetBackButton(Button button)
	{
    }
}
