/*
 * Slides this object's RectTransform to x = 0 over one second when SignIn is called.
 */
using Handlers;
using Objects;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Handlers.LoginSceneHandlers
{
    public class StartPanelHandler : MonoBehaviour
    {
        public void SignIn()
        {
	        (transform as RectTransform).LeanMoveX(0.0f, 1f);
		}
    }
}
