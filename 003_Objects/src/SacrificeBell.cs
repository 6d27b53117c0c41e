/*
 * Pairs two living non-impostor players who touch the bell, using static fields on
 * AdventurerEventHandler. The first touch stores that player's view id. A later touch by a
 * different player marks that second player, sends state RPCs, reveals the first player and kills
 * the second.
 */
using Handlers.GameHandlers.EventHandlers;
using Handlers.GameHandlers.SpecialBehaviour.EventHandlers;
using Photon.Pun;
using Second;
using UnityEngine;

public partial class SacrificeBell : MonoBehaviour
{
	/// <summary>
	/// Runs for any collider entering the trigger. Only colliders with a NewMain component count,
	/// and only while the local player is alive.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D other)
	{
        NewMain player = other.GetComponent<NewMain>();
        if (NewMain.localPlayer && NewMain.localPlayer.alive && player)
		{
            if (player.role != NewMain.ERole.Impostor)
            {
                if(NewMain.localPlayer.alive == true)
				{
                    if(player.alive == true)
					{
                        // The static flag alternates between waiting for the first player and
                        // handling the second. A repeat touch by the first player is ignored
                        // while waiting for a different second player.
                        if(AdventurerEventHandler.sacrificePlayers == false)
						{
                            AdventurerEventHandler.sacrificePlayers = true;
                            Debug.Log("Other Client = " + AdventurerEventHandler.sacrificePlayers);
                            AdventurerEventHandler.FirstSacrificedPlayer = player.gameObject.GetPhotonView().ViewID;
						}
						else if (player.gameObject.GetPhotonView().ViewID != AdventurerEventHandler.FirstSacrificedPlayer)
						{
                            Debug.Log("AdventurerEventHandler.SecondSacrificedPlayer");
                            AdventurerEventHandler.SecondSacrificedPlayer = player;
                            Debug.Log("Second");
                            // The bell object on the second player is shown and its sacrificed
                            // animation flag is set before the RPCs go out.
                            player.sacrificedBell.gameObject.SetActive(true);
                            player.sacrificedBell.SetBool("sacrificed", true);
                            // The second player's state goes out through NetworkExtention's
                            // recipient target. The local player's state goes through its sender
                            // target, as a string.
                            AdventurerEventHandler.SecondSacrificedPlayer.gameObject.GetPhotonView().RPC("ChangeAdventurerPlayerState", MirrorHandlers.NetworkExtention.HostTargetToRecipients, new object[]
                            {
                                NewMain.EPlayerAdventurerSacrifice.NotAdventurer
                            });
                            NewMain.localPlayer.gameObject.GetPhotonView().RPC("ChangeLocalPlayerState", MirrorHandlers.NetworkExtention.HostTargetToSender, new object[]
                            {
                                NewMain.EPlayerAdventurerSacrifice.NotAdventurer.ToString()
                            });
                            // The first player is revealed by view id, while the second is killed
                            // on all clients with the AdventurerSacrifice death type sent as a
                            // string.
                            PlayerEventHandler.Instance.RevealPlayer(AdventurerEventHandler.FirstSacrificedPlayer);
                            AdventurerEventHandler.SecondSacrificedPlayer.gameObject.GetPhotonView().RPC("KillPlayer", RpcTarget.All, new object[]
                            {
                               EDeathType.AdventurerSacrifice.ToString()
                            });

                            AdventurerEventHandler.sacrificePlayers = false;

                        }
					}
				}
			}
		}
	}
}
