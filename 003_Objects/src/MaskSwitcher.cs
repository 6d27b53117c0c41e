/*
 * Shows one of two mask objects depending on whether a tracked player is above or below a fixed
 * height. It also swaps sprite alpha between the active mask and this object's own sprite
 * depending on whether that player is underwater. Update finds the player again through
 * LevelManager's player instances whenever none is assigned, then applies both rules every frame.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using Managers;

public class MaskSwitcher : MonoBehaviour
{
    [SerializeField] private GameObject _mask01;
    [SerializeField] private GameObject _mask02;

    /// <summary>
    /// Height threshold in world y: at or above it _mask01 is used, below it _mask02.
    /// </summary>
    [SerializeField] private float position;

    private PlayableEntity _player;
    private bool _playerAssigned = false;
    private void Awake()
    {
    }

    void Update()
    {
        // Keeps searching every frame until a player instance is found; once assigned it is
        // searched again only if destroyed.
        if (_playerAssigned && _player == null) _playerAssigned = false;
        if(!_playerAssigned) FindPlayerClone();
        if (_playerAssigned)
        {
            // Re-checks each frame the same condition FindPlayerClone used to pick the player.
            if (PhotonNetwork.LocalPlayer.ActorNumber == _player.Actor || !_player.IsMine)
            {
                if (_player.transform.position.y >= position)
                {
                    // Activation changes only when the wanted mask is off, so the swap happens
                    // once per crossing.
                    if (!_mask01.activeSelf)
                    {
                        _mask01.SetActive(true);
                        _mask02.SetActive(false);
                    }

                    // Underwater gives the mask alpha 1 and this sprite alpha 0; above water the
                    // opposite, so only one of the two is visible.
                    if (_player.IsUnderwater)
                    {
                        _mask01.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
                        this.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
                    }
                    else
                    {
                        _mask01.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
                        this.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
                    }
                }
                else
                {
                    if (!_mask02.activeSelf)
                    {
                        _mask01.SetActive(false);
                        _mask02.SetActive(true);
                    }

                    if (_player.IsUnderwater)
                    {
                        _mask02.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
                        this.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
                    }
                    else
                    {
                        _mask02.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
                        this.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the first instance whose PhotonView is owned here, without setting _playerAssigned.
    /// </summary>
    private void FindLocalPlayer()
    {
        if (LevelManager.Instance == null) return;
        foreach (var instance in LevelManager.Instance.IcarusPlayerInstances)
        {
            if (instance.GetComponent<PhotonView>().IsMine)
            {
                _player = instance.GetComponent<PlayableEntity>();
                break;
            }
        }
    }

    private void FindPlayerClone()
    {
        if (LevelManager.Instance == null) return;
        foreach (var instance in  LevelManager.Instance.IcarusPlayerInstances)
        {
            if(instance == null)
            {
                continue;
            }
            // Null entries are skipped. The first instance taken is one whose controller actor is
            // the local player or that is not owned locally.
            if (PhotonNetwork.LocalPlayer.ActorNumber == instance.GetComponent<PhotonView>().ControllerActorNr || !instance.GetComponent<PhotonView>().IsMine)
            {
                _player = instance.GetComponent<PlayableEntity>();
                _playerAssigned = true;
                break;
            }
        }
    }
}
