using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        /// <summary>Where the HUD's role buttons go: the cooldown buttons (a kill...) in a row from the left of the first
        /// rectangle, the plain ones (a report...) from the left of the second; the meeting's cards in a column in the third.</summary>
        public static readonly Rect RoleButtons = new Rect(960, 320, 600, 100);
        public static readonly Rect PlainButtons = new Rect(1400, 150, 300, 100);
        public static readonly Rect VoteCards = new Rect(960, 650, 400, 600);

        /// <summary>The first role button's place (the kill's), the first plain button's (the report's), and the nth card's.</summary>
        public static Rect RoleButton(int slot) => new Rect(RoleButtons.x - RoleButtons.width / 2 + 50 + slot * 120, RoleButtons.y, 100, 100);
        public static readonly Rect BodyReportButton = new Rect(PlainButtons.x - PlainButtons.width / 2 + 50, PlainButtons.y, 100, 100);
        public static Rect VoteCard(int index) => new Rect(VoteCards.x, VoteCards.y + VoteCards.height / 2 - 40 - index * 100, 400, 80);

        /// <summary>
        /// What the match's players need of the scene: the other players in the room shown once the local player has
        /// spawned (host/OtherPlayers.cs), what a death reads (the game's timer, glitches and logic, the pool its body goes back to, and
        /// the overhead map its body shows on), the HUD's theme (the
        /// colours the roles' buttons take) and its layouts for the
        /// roles' buttons, the local player's match settings, the body a kill leaves (the map's default corpse), the
        /// meeting's card for each player, and the lobby's game settings (MatchScene.Settings.cs).
        /// </summary>
        static void Players(GameManager game, MapManager map, PlayerSpawner spawner, GameObject hud, VotingPanelHandler voting)
        {
            OtherPlayers.Hear(game, spawner);
            // What a death reads: the game's clock, its glitches and its logic.
            game.gameObject.AddComponent<GameTimer>();
            game.gameObject.AddComponent<GlitchManager>();
            game.gameObject.AddComponent<Managers.GameLogicManager>();
            game.gameObject.AddComponent<BodyPool>();
            Child<OverheadMapHandler>(hud, "Overhead Map");
            Child<Theme>(hud, "Theme");
            UIHandler buttons = Graphic<UIHandler>(hud, "Role Buttons");
            buttons.BottomCenterLayout = Layout<HorizontalLayoutGroup>(hud, "Bottom Centre", RoleButtons);
            buttons.BottomRightLayout = Layout<HorizontalLayoutGroup>(hud, "Bottom Right", PlainButtons);
            Child<Managers.GameManagers.PlayerSettings>(hud, "Local Player Settings").isLocal = true;
            if (map is GameplayMapManager gameplay) Set(gameplay, "defaultCorpsePrefab", BodyPrefab());
            if (voting != null)
            {
                voting.votesContainer = Layout<VerticalLayoutGroup>(((Canvas)Get(voting, "meetingCanvas")).gameObject, "Votes", VoteCards);
                voting.votePrefab = VotePrefab();
            }
            LobbySettings(map, hud, game.GetComponent<Velnodex.RoomClient>());
        }

        /// <summary>A layout group at the rectangle (its children laid out from its upper left corner, 20 apart).</summary>
        static Transform Layout<T>(GameObject parent, string name, Rect place) where T : HorizontalOrVerticalLayoutGroup
        {
            T layout = Graphic<T>(parent, name);
            var rect = (RectTransform)layout.transform;
            rect.sizeDelta = place.size;
            rect.position = new Vector3(place.x, place.y, 0f);
            layout.spacing = 20f;
            return rect;
        }

        /// <summary>The body a player leaves: its handler, view, colliders (its hit box) and renderers, under the assets' holder.</summary>
        static BodyHandler BodyPrefab()
        {
            var assets = new GameObject("Body Prefab");
            assets.SetActive(false);
            GameObject go = Child(assets, "Body");
            go.AddComponent<PhotonView>();
            PlayerBodyHandler body = Parts(go.AddComponent<PlayerBodyHandler>());
            Child<BoxCollider2D>(go, "Hit Box");
            return body;
        }

        /// <summary>A meeting's card: its vote button over the card (animated), its texts and images, under the assets' holder.</summary>
        static GameObject VotePrefab()
        {
            var assets = new GameObject("Vote Card Prefab");
            assets.SetActive(false);
            VotePrefabHandler card = Graphic<VotePrefabHandler>(assets, "Vote Card");
            ((RectTransform)card.transform).sizeDelta = new Vector2(400, 80);
            Button vote = Button(card.gameObject, "Vote", new Rect(0, 0, 400, 80));
            vote.gameObject.AddComponent<AnimatedButton>();
            Set(card, "voteButton", vote);
            Parts(card);
            ((GridLayoutGroup)Get(card, "votedPanel")).gameObject.AddComponent<LayoutElement>();
            // The button lies over the card's other parts, taking the clicks on the card.
            vote.transform.SetAsLastSibling();
            return card.gameObject;
        }
    }
}
