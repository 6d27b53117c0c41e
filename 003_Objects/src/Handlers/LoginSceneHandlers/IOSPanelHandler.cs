/*
 * Component holding a reference to a login panel; its Awake does nothing.
 */
using UnityEngine;

namespace Handlers.LoginSceneHandlers;

public class IOSPanelHandler : MonoBehaviour
{
	public RectTransform LoginPanel;

	public void Awake()
	{
	}
}
