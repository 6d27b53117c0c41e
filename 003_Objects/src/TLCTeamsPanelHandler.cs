/*
 * Runs a panel where players are dragged between team containers with the mouse or a gamepad
 * cursor. Initialize places each room player through GenerateTeamPlayer, which adds the player id
 * to the TLCTeamHandler in spawnedTeamHandlers whose TeamId matches, then instantiates an entry
 * under teamContainers[teamId]. TryGenerateTeamPlayer follows that with RegenerateTeams, which
 * clears the list, destroys the active entries and re-places the room players. PickUpPlayer moves
 * an entry onto the canvas, and Update moves it each frame through ClampedDrag. ReleasePlayer then
 * moves the id into the team of activeContainer, which SetActiveContainer supplies, or back to
 * container 0. ConfirmTeams sends the result over RPC and then calls ClosePanel, which destroys
 * the networked entries and clears state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static GamepadCursor;
using Handlers;
using Handlers.CommonHandlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UXManagers;
using Random = System.Random;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;


public partial class TLCTeamsPanelHandler : MonoBehaviour, IGamepadCursor, IGamepadPickup
{
    /// <summary>
    /// Inset kept from the drag bounds, divided by canvas.scaleFactor in ClampedDrag; padding 5 at
    /// scale 2 keeps entries 2.5 units inside.
    /// </summary>
    [SerializeField] private float padding = 5f;
    [SerializeField] private RectTransform mainFrame;
    /// <summary>
    /// Width and height of the first container, set in Initialize and turned into the gamepad
    /// cursor's bounds.
    /// </summary>
    private float posX;
    private float posY;
    /// <summary>
    /// Set by PickUpPlayer and cleared by ReleasePlayer; Update and ClampedDrag move the entry only
    /// while it is set.
    /// </summary>
    private bool draggingPlayer;
    private RectTransform dragPlayerRct;
    private Canvas canvas;

    /// <summary>
    /// An entry's container index is used as its team id, and index 0 acts as the unassigned pool
    /// and the fallback drop target.
    /// </summary>
    [SerializeField] private GameObject[] teamContainers;

    /// <summary>
    /// Drop target for ReleasePlayer; null means the entry was not released over any team
    /// container.
    /// </summary>
    private GameObject activeContainer;

    private GameObject activePlayer;
    [SerializeField] private GamepadCursor gamepadCursor;

    [SerializeField] private GameObject teamPrefab;

    private readonly List<TLCTeamHandler> spawnedTeamHandlers = new List<TLCTeamHandler>();
    [SerializeField] private GameObject randomButton;
    [SerializeField] private GameObject controllerUIContainer;

    /// <summary>
    /// When set, Initialize also restores teams stored in TlcTeamConfirmedHandler, which keeps
    /// their stored names.
    /// </summary>
    [SerializeField] private bool isEditPanel;

    private InputAction buttonNorth;

    public void Initialize()
    {
        // Create UI elements based on connected players and teams
        foreach (var player in PhotonNetwork.CurrentRoom.Players.Values)
        {
            // Skips players who already sit in any handler, so calling Initialize again does not
            // duplicate entries.
            if (spawnedTeamHandlers.Any(d => d.Teams.Keys.Any(key => key == player.UserId)))
                continue;

            // Only players who voted for the surprise, while the room holds stored teams, are
            // looked up there; everyone else goes to pool 0.
            if (CustomProperties.GetBool(player, CustomProperties.VotedForTlcSurprise) &&
                RoomHandler.Instance.TlcTeams != null)
            {
                var playerId = player.UserId;
                int teamId = -1;
                foreach (var team in RoomHandler.Instance.TlcTeams)
                {
                    if (team.Value.Contains(playerId))
                    {
                        teamId = team.Key;
                        break;
                    }
                }

                // A teamId of -1 means the player was in no stored team, so it falls back to pool
                // 0 and the whole layout is rebuilt.
                if (teamId > -1)
                    GenerateTeamPlayer(teamId, playerId);
                else
                    TryGenerateTeamPlayer(0, playerId);
            }
            else
            {
                TryGenerateTeamPlayer(0, player.UserId);
            }
        }

        if (isEditPanel)
        {
            foreach (var playerInfo in TlcTeamConfirmedHandler.TlcTeams)
            {
                var playerId = playerInfo.Key;
                // Entries already placed from the room's players win over the confirmed copy of
                // the same id.
                if (spawnedTeamHandlers.Any(d => d.Teams.ContainsKey(playerId)))
                    continue;

                var id = playerInfo.Value.Item1;
                var name = playerInfo.Value.Item2;

                GenerateTeamPlayer(id, playerId, name);
            }
        }

        posX = teamContainers[0].GetComponent<RectTransform>().rect.width;
        posY = teamContainers.First().GetComponent<RectTransform>().rect.height;

        // Enable drop
        teamContainers[0].gameObject.SetActive(true);

        // Reset panel position
        mainFrame.anchoredPosition = Vector2.zero;

        // Update UI elements scale
        float playerScale = PanelSN.UiScale / 130 * teamContainers.Length;

        RectTransform[] teamsRct = new RectTransform[teamContainers.Length];

        for (int i = 0; i < teamContainers.Length; i++)
        {
            // Padding and spacing shrink as playerScale grows; with UiScale 130 and 4 containers,
            // playerScale is 4, giving top 5, left and right 10, and spacing 6 after the int cast
            // truncates 6.25.
            teamContainers[i].transform.GetComponent<VerticalLayoutGroup>().padding.top = (int)(20 / playerScale);
            teamContainers[i].transform.GetComponent<VerticalLayoutGroup>().padding.left = (int)(40 / playerScale);
            teamContainers[i].transform.GetComponent<VerticalLayoutGroup>().padding.right = (int)(40 / playerScale);
            teamContainers[i].transform.GetComponent<VerticalLayoutGroup>().spacing = (int)(25 / playerScale);

            teamsRct[i] = teamContainers[i].GetComponent<RectTransform>();
        }

        canvas = GetComponent<Canvas>();

        // Both up and down button handler types can be grabbed by the gamepad cursor, and each
        // container's rect counts as a release target.
        gamepadCursor.AddDraggableObjects(typeof(TLCPlayerUpButtonHandler));
        gamepadCursor.AddDraggableObjects(typeof(TLCPlayerDownButtonHandler));
        gamepadCursor.AddReleaseObjects(teamsRct);
        gamepadCursor.MaxX = posX;
        gamepadCursor.MinX = 0;
        // With containers 200 high and 4 of them, MaxY is -600, so the vertical bound reaches past
        // every container but the first.
        gamepadCursor.MaxY = -(posY * (teamContainers.Length - 1));
        gamepadCursor.MinY = 0;
        // Called last, after the draggable types, release targets and bounds are all in place.
        gamepadCursor.Initialize(true, mainFrame, this);
    }

    /// <summary>
    /// Runs when a player leaves the room. Each handler drops that id, and a handler left empty is
    /// removed with the true flag and taken out of the list. The loop walks a ToList copy so the
    /// list can change while it runs.
    /// </summary>
    private void RemovePlayerTeamHandler(string playerId)
    {
        foreach (var team in spawnedTeamHandlers.ToList())
        {
            var removeTeam = false;
            foreach (var player in team.Teams.Where(player => player.Key == playerId).ToList())
            {
                // Counted before the removal, so a count of 1 means the leaving player was the
                // handler's only member.
                removeTeam = team.Teams.Count == 1;
                team.RemovePlayer(player.Key, removeTeam);
            }

            if (!removeTeam) continue;

            spawnedTeamHandlers.Remove(team);
            break;
        }
    }

    private void OnEnable()
    {
        // Removing before adding keeps a single subscription however often the panel is enabled.
        KeybindHandler.OnControllerInputUpdated -= CheckForClear;
        KeybindHandler.OnControllerInputUpdated += CheckForClear;

        RoomHandler.OnPlayerLeftEvent -= RemovePlayerTeamHandler;
        RoomHandler.OnPlayerLeftEvent += RemovePlayerTeamHandler;

        // The frame stays hidden until OpenPanel shows it.
        if (mainFrame)
            mainFrame.gameObject.SetActive(false);

        if (randomButton)
        {
            var shouldShowHostOptions = ShouldShowHostOptions();

            randomButton.gameObject.SetActive(shouldShowHostOptions);

            // A default selection is picked only when nothing is selected, so gamepad navigation
            // has a starting point.
            if (EventSystem.current && EventSystem.current.currentSelectedGameObject == null)
            {
                Button randomButtonComponent = randomButton.GetComponent<Button>();

                if (shouldShowHostOptions && randomButtonComponent)
                {
                    randomButtonComponent.Select();
                }
                else
                {
                    // Default to first player up button
                    TLCPlayerUpButtonHandler.FirstPlayerUp?.Select();
                }
            }
        }
    }

    private void OnDisable()
    {
        KeybindHandler.OnControllerInputUpdated -= CheckForClear;

        RoomHandler.OnPlayerLeftEvent -= RemovePlayerTeamHandler;
    }

    private bool ShouldShowHostOptions()
    {
        return false;
    }

    /// <summary>
    /// Each frame the dragged entry follows the gamepad cursor while its renderer is shown, or the
    /// mouse while the left button is held. The controller hint container is visible only in
    /// gamepad mode.
    /// </summary>
    private void Update()
    {
        if (DefaultControls.CurrentController == DefaultControls.ControllerType.Gamepad)
        {
            if (gamepadCursor.renderer.enabled)
            {
                if (draggingPlayer)
                {
                    var pos = ClampedDrag(gamepadCursor.Rect.position);

                    dragPlayerRct.anchoredPosition = pos;

                    dragPlayerRct.transform.position = new Vector3(dragPlayerRct.transform.position.x,
                        dragPlayerRct.transform.position.y, -0.1f);
                }
            }

            controllerUIContainer.SetActive(true);
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                if (draggingPlayer)
                {
                    var pos = ClampedDrag(Input.mousePosition);

                    dragPlayerRct.anchoredPosition = pos;

                    dragPlayerRct.transform.position = new Vector3(dragPlayerRct.transform.position.x,
                        dragPlayerRct.transform.position.y, -0.1f);
                }
            }

            controllerUIContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Clears any earlier drop target, so a new one must be set before release. It then adds
    /// mainFrame's offset to the entry's position and reparents the entry to the canvas. An entry
    /// at (10,-40) with the frame at (0,-200) is placed at (10,-240).
    /// </summary>
    public void PickUpPlayer(GameObject item)
    {
        Debug.Log("Pickup Player Called");

        activePlayer = null;

        ResetActiveContainer();

        draggingPlayer = true;

        activePlayer = item;
        dragPlayerRct = activePlayer.GetComponent<RectTransform>();

        var pos = activePlayer.GetComponent<RectTransform>().anchoredPosition;
        pos = new Vector2(pos.x + mainFrame.anchoredPosition.x, pos.y + mainFrame.anchoredPosition.y);

        dragPlayerRct.anchoredPosition = pos;
        dragPlayerRct.SetParent(canvas.transform);
    }

    /// <summary>
    /// Ignores a release when nothing is being dragged. Entries are matched to team keys by
    /// GameObject name, which holds the player id.
    /// </summary>
    public void ReleasePlayer(GameObject item)
    {
        Debug.Log("Release Player Called");

        if (!draggingPlayer)
            return;

        draggingPlayer = false;

        int thisPlayerTeamId = -1;

        foreach (var teamHandler in spawnedTeamHandlers)
        {
            // The break leaves only this inner loop, so the outer loop keeps scanning and the last
            // handler that holds the player decides thisPlayerTeamId.
            foreach (var team in teamHandler.Teams)
            {
                if (team.Key == activePlayer.name)
                {
                    thisPlayerTeamId = teamHandler.TeamId;
                    break;
                }
            }
        }

        // Remove current player from previous team id list
        if (spawnedTeamHandlers.First().Teams.Count == 1 && spawnedTeamHandlers.Count > 1)
        {
            // When the first handler holds one entry and other handlers exist, that entry is
            // removed with the true flag.
            spawnedTeamHandlers.First().RemovePlayer(activePlayer.name, true);
        }

        // Here TeamId is used as an index into spawnedTeamHandlers.
        if (thisPlayerTeamId > -1)
            foreach (var player in spawnedTeamHandlers[thisPlayerTeamId].Teams.Where(player => player.Key == activePlayer.name)
                         .ToList())
            {
                spawnedTeamHandlers[thisPlayerTeamId].RemovePlayer(player.Key, false);
            }

        // Find the team of the container the player was dropped on
        int teamId = -1;

        if (activeContainer != null)
        {
            // The drop target's team id is its index in teamContainers; it stays -1 when
            // activeContainer is null or is not one of them.
            for (int i = 0; i < teamContainers.Length; i++)
            {
                if (activeContainer == teamContainers[i])
                {
                    teamId = i;
                    break;
                }
            }
        }

        var canGenerate = false;

        if (teamId > -1)
            for (var i = 0; i < spawnedTeamHandlers.Count; ++i)
            {
                var team = spawnedTeamHandlers[i];

                if (team.TeamId != teamId)
                    continue;

                // The callback snaps the entry into the drop container at (0,0) and rebuilds every
                // team.
                spawnedTeamHandlers[i].AddItem(activePlayer.name, react =>
                {
                    // Snap to container
                    activePlayer.GetComponent<RectTransform>().SetParent(activeContainer.transform);
                    activePlayer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                    RegenerateTeams();
                }, true);

                // When the target team reports CanGenerate, the method returns here and the
                // AddItem callback does the placing.
                canGenerate = team.CanGenerate;
                break;
            }

        if (canGenerate) return;
        Debug.Log("Can't generate team");

        // Otherwise the player is taken out of its old team again and sent back to the pool below.
        if (thisPlayerTeamId > -1)
            foreach (var player in spawnedTeamHandlers[thisPlayerTeamId].Teams
                         .Where(player => player.Key == activePlayer.name).ToList())
            {
                spawnedTeamHandlers[thisPlayerTeamId].RemovePlayer(player.Key, false);
            }

        teamContainers[0].GetComponent<Image>().color = Color.white;

        // Pool 0 is reset to white and a real target container is tinted green; teamId 0 or -1
        // changes no tint.
        if (teamId > 0)
            teamContainers[teamId].GetComponent<Image>().color = Color.green;

        activeContainer = teamContainers[0];
        activeContainer.SetActive(true);

        // The team id passed is the pool's own sibling index, and TryGenerateTeamPlayer rebuilds
        // the layout afterwards.
        TryGenerateTeamPlayer((activeContainer.transform.GetSiblingIndex() - 1) + 1,
            activePlayer.name);

        // Snap back
        activePlayer.GetComponent<RectTransform>().SetParent(activeContainer.transform);
        activePlayer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Bounds come from mainFrame's size and offset, folded back by half the screen once they pass
    /// the centre. On a 1920x1080 screen with an 800x600 frame at (0,0): minX 1120 becomes 160,
    /// maxX 2720 becomes 1760, minY -600 becomes -60, and maxY stays 600. Padding 5 at scale 1 then
    /// gives x in [165,1755] and y in [-55,595].
    /// </summary>
    private Vector2 ClampedDrag(Vector3 pos)
    {
        // Clamp according to original anchor
        var dragPosition = pos;

        // When nothing is being dragged, the input is returned unchanged apart from losing z.
        if (draggingPlayer)
        {
            var piv = mainFrame;
            var minX = Screen.width - piv.sizeDelta.x + piv.anchoredPosition.x;

            if (minX > Screen.width / 2f)
                minX -= Screen.width / 2f;

            var minY = 0 - piv.sizeDelta.y - piv.anchoredPosition.y;
            // The half-height added here uses integer division of Screen.height, unlike the other
            // half-screen terms.
            if (minY < -(Screen.height / 2f))
                minY += Screen.height / 2;

            var maxX = Screen.width + piv.sizeDelta.x + piv.anchoredPosition.x;

            if (maxX > Screen.width / 2f)
                maxX -= Screen.width / 2f;

            var maxY = 0 + piv.sizeDelta.y + piv.anchoredPosition.y;

            if (maxY < Screen.height / 2f)
                maxY += Screen.height / 2f;

            dragPosition = new Vector2(
                Mathf.Clamp(dragPosition.x,
                    minX + (padding / canvas.scaleFactor),
                    maxX - (padding / canvas.scaleFactor)),
                Mathf.Clamp(dragPosition.y,
                    minY + (padding / canvas.scaleFactor),
                    maxY - (padding / canvas.scaleFactor)));
        }

        return dragPosition;
    }

    /// <summary>
    /// ReleasePlayer reads this as the drop target, and PickUpPlayer clears it.
    /// </summary>
    public void SetActiveContainer(GameObject container)
    {
        activeContainer = container;
    }

    public void ResetActiveContainer()
    {
        activeContainer = null;
    }

    public void SetActivePlayer(GameObject player)
    {
        activePlayer = player;
    }

    public void ResetActivePlayer()
    {
        activePlayer = null;
    }

    /// <summary>
    /// Empties the handler list and destroys only active children, so inactive children of a
    /// container are kept. Unity's Destroy is deferred, so the objects remain in the hierarchy
    /// until the frame ends.
    /// </summary>
    private void DeleteTeams()
    {
        spawnedTeamHandlers.Clear();

        foreach (Transform team in teamContainers[0].transform)
        {
            if (!team.gameObject.activeInHierarchy) continue;
            Destroy(team.gameObject);
        }

        for (int i = 1; i < teamContainers.Length; i++)
        {
            foreach (Transform team in teamContainers[i].transform)
            {
                if (!team.gameObject.activeInHierarchy) continue;
                Destroy(team.gameObject);
            }
        }
    }

    /// <summary>
    /// Shows every container in white, then takes each player out of its handler and adds it to a
    /// random handler whose TeamId is not 0. Finally it rebuilds the layout.
    /// </summary>
    public void RandomizeTeams()
    {
        for (int i = 0; i < teamContainers.Length; i++)
        {
            teamContainers[i].GetComponent<Image>().color = Color.white;
            teamContainers[i].SetActive(true);
        }

        // All unassigned
        List<string> players = new List<string>();

        players.AddRange(spawnedTeamHandlers.SelectMany(teamHandler => teamHandler.Teams.Select(team => team.Key)));

        Random rand = new Random();

        var teams = 3f;

        if (PhotonNetwork.PlayerList.Length < 5)
        {
            for (int i = 0; i < 5 && teams >= 0; i++)
            {
                i = (int)teams;
                teamContainers[i].SetActive(false);
                teams--;
            }

            teamContainers[0].SetActive(true);
        }

        int totalPlayerNum = players.Count;
        for (int i = 0; i < totalPlayerNum; i++)
        {
            // Each drawn id is removed, so across the original count every player is drawn once,
            // in random order.
            string curRandValue = players[rand.Next(players.Count)];
            players.Remove(curRandValue);

            int teamId = -1;
            for (int j = 0; j < spawnedTeamHandlers.Count; j++)
            {
                TLCTeamHandler team = spawnedTeamHandlers[j];
                if (team.Teams.Any(x => x.Key == curRandValue))
                    teamId = j;
            }

            if (teamId > -1)
            {
                TLCTeamHandler nextTLCTeamHandler = spawnedTeamHandlers[teamId];
                nextTLCTeamHandler.RemovePlayer(curRandValue, false);
            }

            var nonZeroTeams = spawnedTeamHandlers.Where(t => t.TeamId != 0).ToList();
            // When no non-pool handler exists, targetTeam is null and the player, already removed
            // above, is added nowhere.
            TLCTeamHandler targetTeam = nonZeroTeams.Count > 0 ? nonZeroTeams[rand.Next(nonZeroTeams.Count)] : null;

            for (int j = 0; j < spawnedTeamHandlers.Count; j++)
            {
                TLCTeamHandler team = spawnedTeamHandlers[j];

                if (team.TeamId == 0)
                    continue;

                if (team != targetTeam)
                    continue;

                team.AddItem(curRandValue);
            }
        }

        RegenerateTeams();
    }

    /// <summary>
    /// After clearing, each non-null room player not yet in a handler is placed in team 1 if it
    /// voted for the surprise, or in pool 0 otherwise.
    /// </summary>
    private void RegenerateTeams()
    {
        DeleteTeams();

        // All unassigned
        List<PlayableEntity> players =
            RoomHandler.Instance.Players.Select(item => item.Value).Where(player => player != null).ToList();

        foreach (PlayableEntity player in players)
        {
            if (spawnedTeamHandlers.Any(d => d.Teams.ContainsKey(player.Id)))
                continue;

            var teamContainer = CustomProperties.GetBool(player.Id, CustomProperties.VotedForTlcSurprise);
            GenerateTeamPlayer(teamContainer ? 1 : 0, player.Id);
        }
    }

    public void TryGenerateTeamPlayer(int teamId, string playerId, string playerName = "")
    {
        GenerateTeamPlayer(teamId, playerId, playerName);

        RegenerateTeams();
    }

    /// <summary>
    /// Acts only on the first handler whose TeamId matches. It does nothing when that handler
    /// already holds the id or when no handler matches. Its callback fills in a blank name from the
    /// room and instantiates the entry under teamContainers[teamId].
    /// </summary>
    private void GenerateTeamPlayer(int teamId, string playerId, string playerName = "")
    {
        foreach (var team in spawnedTeamHandlers.ToList())
        {
            if (team.TeamId != teamId)
                continue;

            if (team.Teams.ContainsKey(playerId))
                return;

            team.AddItem(playerId, data =>
            {
                if (string.IsNullOrWhiteSpace(playerName))
                {
                    RoomHandler.Instance.TryGetPlayer(playerId, out var player);

                    playerName = player.Username;
                }

                var randomTeamName = CustomProperties.RandomTeamNamePicked(playerId);

                var teamContainer = teamContainers[teamId].transform;
                var newTeam = GameObject.Instantiate(teamPrefab, teamContainer);
                newTeam.GetComponent<TLCTeamObjectHandler>().Initialize(randomTeamName, teamId, playerId, playerName);
            });

            return;
        }
    }

    /// <summary>
    /// The frame is shown before Initialize, so the first container's rect sizes are read from a
    /// visible frame.
    /// </summary>
    public void OpenPanel()
    {
        mainFrame.gameObject.SetActive(true);

        Initialize();
    }

    /// <summary>
    /// Does the teardown only while the frame is active: each child of every container is announced
    /// to the other clients and then destroyed over the network. The input action, handler list and
    /// colouring permission are reset in every case.
    /// </summary>
    public void ClosePanel()
    {
        if (mainFrame.gameObject.activeInHierarchy)
        {
            foreach (var containers in teamContainers)
            {
                foreach (Transform player in containers.transform)
                {
                    // Sends the container name and the entry name so other clients can find the
                    // matching object.
                    gameObject.GetComponent<PhotonView>().RPC("DespawnPrefabKeepTransform",
                        RpcTarget.Others,
                        player.parent.name,
                        player.name);

                    PhotonNetwork.Destroy(player.gameObject);
                }
            }

            mainFrame.gameObject.SetActive(false);
        }

        buttonNorth?.Disable();

        spawnedTeamHandlers.Clear();

        PlayerSelector2.Instance.SetColouringAllowance(true);
    }

    public bool IsPanelActive()
    {
        return gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Pool entries get a RemovePlayer RPC, and entries in container 1 and up get an AddPlayer RPC,
    /// both sent to all clients. Team numbers start at 0, so container 1 sends "0" and container 2
    /// sends "1". Only children named "Scroll View" are scanned, with entries under
    /// Viewport/Content.
    /// </summary>
    public void ConfirmTeams()
    {
        Debug.Log("Confirming teams!");

        spawnedTeamHandlers.Clear();

        var teamId = 0;

        TlcTeamConfirmedHandler.ClearTlcTeams();

        foreach (Transform containers in teamContainers[0].transform)
        {
            if (containers.name != "Scroll View")
                continue;

            var contentContainer = containers.Find("Viewport").Find("Content");

            foreach (Transform player in contentContainer)
            {
                var ppv = PhotonView.Get(this);

                ppv.RPC("RemovePlayer",
                    RpcTarget.All,
                    containers.parent.name,
                    player.name);
            }
        }

        for (int i = 1; i < teamContainers.Length; i++)
        {
            foreach (Transform containers in teamContainers[i].transform)
            {
                if (!(containers.name == "Scroll View"))
                    continue;

                var contentContainer = containers.Find("Viewport").Find("Content");

                foreach (Transform player in contentContainer)
                {
                    var ppv = PhotonView.Get(this);

                    ppv.RPC("AddPlayer",
                        RpcTarget.All,
                        teamId.ToString(),
                        player.name,
                        containers.parent.name);
                }
            }

            // Advances once per container, even an empty one, so team numbers stay tied to
            // container order.
            teamId++;
        }

        ClosePanel();
    }

    public void OnGamepadConnected()
    {
    }

    /// <summary>
    /// Acts only while an entry is being dragged, and clears the active player and container.
    /// </summary>
    public void OnGamepadDisconnected(bool closingPanel)
    {
        if (activePlayer == null || !draggingPlayer)
            return;

        dragPlayerRct.SetParent(activePlayer.transform);
        dragPlayerRct.anchoredPosition = new Vector2(0, 0);

        ResetActivePlayer();
        ResetActiveContainer();
    }

    public void OnGamepadPickupValid(Action<bool> callback)
    {
        StartCoroutine(OnGamepadPickupValidDelay(callback));
    }

    /// <summary>
    /// Waits 0.05 seconds, then reports false when the active player already sits in the active
    /// container's content. In every other case it clears both and reports true.
    /// </summary>
    public IEnumerator OnGamepadPickupValidDelay(Action<bool> callback)
    {
        yield return new WaitForSeconds(0.05f);

        if (activePlayer && activeContainer &&
            activePlayer.transform.parent == activeContainer.transform.Find("Scroll View").Find("Viewport")
                .Find("Content"))
        {
            callback.Invoke(false);
            yield break;
        }

        ResetActiveContainer();
        ResetActivePlayer();
        callback.Invoke(true);
    }

    public void OnGamepadDrop()
    {
        if (activePlayer == null || !draggingPlayer)
            return;

        dragPlayerRct.SetParent(activePlayer.transform);
        dragPlayerRct.anchoredPosition = new Vector2(0, 0);

        ResetActivePlayer();
        ResetActiveContainer();
    }

    /// <summary>
    /// Raycasts the UI at the gamepad cursor with Camera.main set as the canvas camera, and puts
    /// the old camera back afterwards. The first hit's parent Button is clicked only when it is
    /// enabled and interactable, and the controller hint is hidden just before the click.
    /// </summary>
    private void ButtonNorthClicked(InputAction.CallbackContext context)
    {
        var result = new List<RaycastResult>();

        var originalCamera = canvas.worldCamera;
        canvas.worldCamera = Camera.main;

        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current)
        {
            position = gamepadCursor.Rect.position
        }, result);

        canvas.worldCamera = originalCamera;

        if (result.Count <= 0)
            return;

        var button = result[0].gameObject.GetComponentInParent<Button>();

        if (button == null || !button.enabled || !button.interactable)
            return;

        transform.Find("MainFrame").Find("controller_ui").gameObject.SetActive(false);

        button.onClick.Invoke();
    }
}
