/*
 * Animates an airlock's inner and outer doors and keeps them from being open together: each
 * opening method returns early while the other door is flagged open through the shared "IsOpen"
 * animator bool. Player actions go through the Send methods, which check IsEnabled and then RPC
 * CloseInnerDoor or OpenOuterDoor to every client with instant set to false. The "instant" path
 * plays the clip, advances the animator by one fixed timestep and freezes it at speed 0.
 * SetCanOpenCargoDoor ties the doors to the cargo bay: when the bay ends up open, both doors are
 * shut instantly.
 */
using Managers.GameManagers;
using Photon.Pun;
using Prefabs.UI.Task_Panels;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public class AirlockMapFeature : MapFeature
    {
        public const int OPEN_AIRLOCK_WAIT_TIME = 15; // time until open airlock door automatically
        public const float DYING_TO_SPACE_TIME = 3f;

        /// <summary>
        /// Hashed once, so every GetBool and SetBool on both animators uses the same parameter id.
        /// </summary>
        static readonly int IsOpen = Animator.StringToHash("IsOpen");
        
        [Header("Airlock")]
        [SerializeField]
        Transform spaceDeathDestination = null;
        [SerializeField]
        Transform spaceDeathBodySpawn = null;
        [SerializeField]
        Animator innerDoor = null;
        [SerializeField]
        Animator outerDoor = null;
        [SerializeField]
        OpenCargoBay_IO cargoBayIO = null;

        public Vector3 AirlockSpaceDeathPosition => spaceDeathDestination.position;
        public Vector3 AirlockSpaceDeathBodyPosition => spaceDeathBodySpawn.position;

        /// <summary>The player closes the inner door, on every client (through the airlock's view), while the airlock is on.</summary>
        public void SendCloseInnerDoor()
        {
            // Only the caller checks IsEnabled; receiving clients run the RPC without checking it.
            if (IsEnabled)
                PhotonView.Get(this).RPC(nameof(CloseInnerDoor), RpcTarget.All, false);
        }

        [PunRPC]
        public void CloseInnerDoor(bool instant)
		{
            // Acts only when the inner door is flagged open, so closing a closed door does not
            // replay the clip.
            if (innerDoor.GetBool(IsOpen))
            {
                innerDoor.SetBool(IsOpen, false);
                // Speed is reset to 1 because an earlier instant call leaves the animator frozen
                // at 0.
                innerDoor.speed = 1;
                innerDoor.Play("InnerCloseFast");
                if (instant)
                {
                    // Instant close: advances one fixed timestep right away and then freezes the
                    // animator, instead of letting the clip play on.
                    innerDoor.Update(Time.fixedDeltaTime);
                    innerDoor.speed = 0;
                }
            }
        }
        
        public void OpenInnerDoor(bool instant)
        {
            // The inner door is never opened while the outer one is flagged open.
            if (outerDoor.GetBool(IsOpen))
            {
                return;
            }
            
            // With the cargo bay closed, the outer door is played into its close clip and frozen,
            // even though the check above found it not flagged open.
            if (!cargoBayIO.IsOpen)
			{
				outerDoor.SetBool(IsOpen, false);
				outerDoor.Play("OuterCloseFast");
				outerDoor.Update(Time.fixedDeltaTime);
				outerDoor.speed = 0;
			}
            
			innerDoor.SetBool(IsOpen, true);
			if (instant)
			{
				innerDoor.Play("InnerOpenFast");
				innerDoor.Update(Time.fixedDeltaTime);
				innerDoor.speed = 0;
			}
			else
			{
                innerDoor.speed = 1;
                innerDoor.Play("InnerOpenFast");
            }
        }

        /// <summary>The player opens the outer door (to space), on every client, while the airlock is on.</summary>
        public void SendOpenOuterDoor()
        {
            if (IsEnabled)
                PhotonView.Get(this).RPC(nameof(OpenOuterDoor), RpcTarget.All, false);
        }

        [PunRPC]
        public void OpenOuterDoor(bool instant)
        {
            // Mirrors OpenInnerDoor: the outer door stays shut while the inner one is flagged
            // open.
            if (innerDoor.GetBool(IsOpen))
            {
                return;
            }
            
            outerDoor.SetBool(IsOpen, true);
            if (instant)
            {
                outerDoor.Play("OuterOpenFast");
                outerDoor.Update(Time.fixedDeltaTime);
                outerDoor.speed = 0;
            }
            else
            {
                outerDoor.speed = 1;
                outerDoor.Play("OuterOpenFast");
            }
        }
		
		public void CloseOuterDoor(bool instant)
		{
			// Same pattern as CloseInnerDoor: this runs only if the door is flagged open, and the
			// speed is reset before playing.
			if (outerDoor.GetBool(IsOpen))
			{
				outerDoor.SetBool(IsOpen, false);
				outerDoor.speed = 1;
				outerDoor.Play("OuterCloseFast");
				if (instant)
				{
					outerDoor.Update(Time.fixedDeltaTime);
					outerDoor.speed = 0;
				}
            }
        }

        /// <summary>
        /// Toggles the cargo bay whatever its state and, if the bay is now open, closes both doors
        /// instantly on this client only, with no RPC.
        /// </summary>
        public void SetCanOpenCargoDoor(bool _open)
        {
            cargoBayIO.DoToggleOpen();

			if (cargoBayIO.IsOpen)
			{
                CloseOuterDoor(true);
                CloseInnerDoor(true);
			}
        }
    }
}
