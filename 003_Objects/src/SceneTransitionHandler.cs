/*
 * Runs once at scene start to show a loading background and load the scene of the current game
 * mode, then removes itself when loading completes or when there is nothing to load. Start makes
 * sure a GameManager is available. It picks the background sprite and position from the game mode
 * data entry that matches the networking mode and the chosen host, invite or random role. For a
 * Steam invite it marks the match as in the lobby and sets the lobby's member limit before
 * loading. The scene number comes from the current game mode's data entry.
 */
using Managers.GameManagers;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneTransitionHandler : MonoBehaviour
{
    [SerializeField]
    Image loadingBackground;

    void Start()
    {
        if (GameManager.instance == null)
        {
            // Re-activates a top-level GameManager object that may be inactive; after this the
            // code reads GameManager.instance with no further null check.
            GameObject _task = SearchInactiveObjects.FindTopParent("GameManager");

            if (_task)
            {
                _task.SetActive(true);
            }
            else
            {
                // Without any GameManager there is nothing to load, so this object removes itself.
                Destroy(gameObject);
                return;
            }
        }

        // With no mode chosen there is no transition to show, and the object is removed.
        if (GameManager.instance.ModeChoosen == NetworkGameController.ModeEnum.EMPTY)
        {
            Destroy(gameObject);
            return;
        }

        RectTransform _loadingRect = loadingBackground.GetComponent<RectTransform>();

        // Only Local and Steam modes with a HOST, INVITE or RANDOM choice change the background;
        // any other combination keeps the serialized sprite and position.
        switch (GameManager.instance.GetGameMode())
        {
            case ENetworkingMode.Local:
            {
                if (GameManager.instance.ModeChoosen == NetworkGameController.ModeEnum.HOST)
                {
                    // ESelectMap values double as indices into gamemodesData.datas.
                    loadingBackground.sprite = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.LOCAL_MULTI_HOST]._gameModeVisual;
                    _loadingRect.anchoredPosition = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.LOCAL_MULTI_HOST]._loadingBackgroundPosition;
                }
                else if (GameManager.instance.ModeChoosen == NetworkGameController.ModeEnum.INVITE)
                {
                    loadingBackground.sprite = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.LOCAL_MULTI_INVITE].
                        _gameModeVisual;
                    _loadingRect.anchoredPosition = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.LOCAL_MULTI_INVITE].
                        _loadingBackgroundPosition;
                }
                else if (GameManager.instance.ModeChoosen == NetworkGameController.ModeEnum.RANDOM)
                {
                    loadingBackground.sprite = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.LOCAL_MULTI_RANDOM].
                        _gameModeVisual;
                    _loadingRect.anchoredPosition = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.LOCAL_MULTI_RANDOM].
                        _loadingBackgroundPosition;
                }
            } break;
            case ENetworkingMode.Steam:
            {
                if (GameManager.instance.ModeChoosen == NetworkGameController.ModeEnum.HOST)
                {
                    loadingBackground.sprite = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.STEAM_MULTI_HOST].
                        _gameModeVisual;
                    _loadingRect.anchoredPosition = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.STEAM_MULTI_HOST].
                        _loadingBackgroundPosition;
                }
                else if (GameManager.instance.ModeChoosen == NetworkGameController.ModeEnum.INVITE)
                {
                    loadingBackground.sprite = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.STEAM_MULTI_INVITE].
                        _gameModeVisual;
                    _loadingRect.anchoredPosition = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.STEAM_MULTI_INVITE].
                        _loadingBackgroundPosition;
                }
                else if (GameManager.instance.ModeChoosen == NetworkGameController.ModeEnum.RANDOM)
                {
                    loadingBackground.sprite = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.STEAM_MULTI_RANDOM].
                        _gameModeVisual;
                    _loadingRect.anchoredPosition = GameManager.instance.gamemodesData.datas[(int)GameModesData.ESelectMap.STEAM_MULTI_RANDOM].
                        _loadingBackgroundPosition;
                }
            }
            break;
        }


        if (GameManager.instance.GetGameMode() == ENetworkingMode.Steam && 
            GameManager.instance.ModeChoosen == NetworkGameController.ModeEnum.INVITE)
        {
            // Skipped when MenuSteamSettings or its match settings are missing; loading then goes
            // ahead as normal.
            if (MenuSteamSettings.Instance && MenuSteamSettings.Instance.SettingsMatch != null)
            {
                MenuSteamSettings.Instance.SettingsMatch._inLobby = true;

                // The stored lobby ID is cast to a CSteamID below to set that lobby's member limit
                // to 8.
                ulong _idLobby = MenuSteamSettings.Instance.SettingsMatch._idLobby;

                if (_idLobby == 0) // if we already accepted EGS quit (Should never happen)
                {
                    Destroy(gameObject);
                    return;
                }
                else SteamMatchmaking.SetLobbyMemberLimit((CSteamID)_idLobby, 8);

            }
        }

        int _iSceneAsyncToLoad = GameManager.instance.gamemodesData.datas[(int)GameManager.instance.GetCurrentGameMode()]._iSceneNumber;

        // From the "Lobby" scene the target is loaded directly; elsewhere the GameManager's fade
        // transition is removed first, when that object can be found. In every branch this object
        // is destroyed once the async load completes.
        if (SceneManager.GetActiveScene().name == "Lobby")
            SceneManager.LoadSceneAsync(_iSceneAsyncToLoad).completed += (AsyncOperation a) =>
            { Destroy(gameObject); };
        else
        {
            GameObject _task = SearchInactiveObjects.FindTopParent("GameManager");

            if (_task)
            {
                _task.GetComponent<GameManager>().RemoveFadeTransition();

                SceneManager.LoadSceneAsync(_iSceneAsyncToLoad).completed += (AsyncOperation a) =>
                    { Destroy(gameObject); };
            }
            else
            {
                SceneManager.LoadSceneAsync(_iSceneAsyncToLoad).completed += (AsyncOperation a) =>
                { Destroy(gameObject); };
            }
        }
    }

    /// <summary>
    /// Sets the given background and loads the current game mode's scene, removing this object when
    /// loading completes; unlike Start, it makes no checks first.
    /// </summary>
    private void LoadScene(Sprite sprite)
    {
        loadingBackground.sprite = sprite;

        int _iSceneAsyncToLoad = GameManager.instance.gamemodesData.datas[(int)GameManager.instance.GetCurrentGameMode()]._iSceneNumber;

        SceneManager.LoadSceneAsync(_iSceneAsyncToLoad).completed += (AsyncOperation a) =>
            { Destroy(gameObject); };
    }
}
