/*
 * Pickup placed at a map position. Its trigger starts and stops a per-player pickup timer in
 * PickupHandler as players enter and leave, and plays a random sound for the local player.
 * OnCollectChecks tells subclasses whether a player stands in the pickup's room. The visual object
 * and the collider are switched separately.
 */
using System;
using DarkTonic.MasterAudio;
using Global.RoundSchedule.Rounds;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public partial class Pickup : MonoBehaviour
{
    [SerializeField] private Collider2D pickupCollider;
    [SerializeField] private GameObject pickupVisualObject;
    [SerializeField] private AudioSource soundSource;
    [SerializeField] private AudioClip[] pickupSfxList;
    private int positionIndex;

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer != GlobalLayers.Player || !IsVisible()) 
        {
            return; 
        }

        // The player is resolved through the PhotonView on the collider's parents.
        PlayableEntity player = EntityManager.Instance.GetPlayerByViewId(other.GetComponentInParent<PhotonView>().ViewID);

        if (player == null) return;

        // The timer starts for remote players as well; only the round adjustment and the sound
        // below are local.
        StartCoroutine(Handlers.GameHandlers.PickupHandler.Instance.AddPickupTimer(player.GetActorNumber()));
        if (player is { IsLocal: true }) 
        {
            // A negative collected count in a pickup round is raised to zero.
            if (Handlers.GameHandlers.Round.Instance is PickupRound pickupRound && pickupRound.PickedUpPickups() < 0) 
            {
                pickupRound.SetPickupsCollectedByPlayer(0);
            }

            PlayPickupSound();
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer != GlobalLayers.Player) 
        {
            return;
        }

        int playerActorNumber = other.GetComponentInParent<PlayableEntity>().GetActorNumber();
        Handlers.GameHandlers.PickupHandler.Instance.RemovePickupTimer(playerActorNumber);
    }

    protected bool OnCollectChecks(Collider2D other)
    {
        if (!IsVisible()) 
        {
            return false;
        }

        PlayableEntity player = other.GetComponentInParent<PlayableEntity>();

        if (player == null)
        {
            return false;
        }

        int playerPosition = Handlers.GameHandlers.MapHandler.Instance.GetRoomByName(player.GetCurrentRoom()).GetPositionIndex();

        // On the master client, a player with a bot credits that bot, and during the pickup round
        // also the round, before the room check decides the return value.
        if (Handlers.GameHandlers.NetworkHandler.IsMasterClient() && player is { localPlayerBot: not null })
        {
            player.localPlayerBot.CollectPickup(1);

            if (Handlers.GameHandlers.Round.Instance == PickupRound.Instance)
                PickupRound.Instance.CollectPickup();
        }

        // True only when the player's current room sits at this pickup's position index.
        return playerPosition == positionIndex;
    }

    protected void PlayPickupSound()
    {
        if(pickupSfxList != null)
        {
            if(pickupSfxList.Length > 0)
            {
                // The integer Random.Range excludes the upper bound, so every clip index is valid;
                // the clip's name is what MasterAudio plays.
                MasterAudio.PlaySoundAndForget(pickupSfxList[UnityEngine.Random.Range(0, (pickupSfxList.Length))].name);
            }
            else
            {
                print("You didn't add any sounds to the pickupSfxList!!");
            }
        }
        else
        {
            print("Something is wrong with the pickupSfxList! (Did you delete it on accident?)");
        }
    }

    public int GetPositionIndex()
    {
        return positionIndex;
    }

    public Collider2D GetCollider()
    {
        return pickupCollider;
    }

    public bool IsVisible()
    {
        // Uses activeInHierarchy, so the pickup also counts as hidden when a parent is inactive.
        return pickupVisualObject.activeInHierarchy;
    }

    public void SetPositionIndex(int _positionIndex)
    {
        positionIndex = _positionIndex;
    }

    public void TogglePickupCollider(bool _active)
    {
        pickupCollider.enabled = _active;
    }

    public void Show()
    {
        pickupVisualObject.SetActive(true);
    }

    public void Hide()
    {
        pickupVisualObject.SetActive(false);
    }
}
