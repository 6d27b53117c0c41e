using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers.SettingsManagers;
using Photon.Voice.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The match's vision and voice: the fog of war that follows the local player (its mesh, its outline as a trigger,
    /// the overlay), the voice chat (the manager with its Photon Voice handler and the mic's recorder, a speaker on
    /// each player), the mic's state, the HUD's mic button, which mutes and unmutes the mic, and the world-space mic with
    /// its deafen button.
    /// </summary>
    public static partial class MatchScene
    {
        /// <summary>Where the HUD's mic button lies on the screen (centre and size, in pixels): the game panel keeps it above the task list.</summary>
        public static readonly Rect MicButton = new Rect(80, 280, 120, 120);

        static void BuildVision(MapManager map, GameObject hud, PlayerSpawner spawner)
        {
            GameObject fogObject = Root("Fog Of War");
            FogOfWar fog = fogObject.AddComponent<FogOfWar>();
            fog.meshRenderer = fogObject.AddComponent<MeshRenderer>();
            Set(fog, "meshFilter", fogObject.AddComponent<MeshFilter>());
            Set(fog, "polygon", fogObject.AddComponent<PolygonCollider2D>());
            // The view's outline changes shape each step: a kinematic body carries it, as a moving trigger needs.
            fogObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            fog.shader = Child(fogObject, "Fog Overlay");
            StartSettings.Apply(fog);

            GameObject voice = Root("Voice Chat");
            voice.AddComponent<MicInputManager>();
            voice.AddComponent<PhotonManager>();
            voice.AddComponent<ColorPaletteManager>();
            VoiceChatManager manager = voice.AddComponent<VoiceChatManager>();
            PhotonVoiceChatHandler photonVoice = Child<PhotonVoiceChatHandler>(voice, "Photon Voice");
            Set(photonVoice, "recorder", Child<Recorder>(photonVoice.gameObject, "Recorder"));
            Set(manager, "voiceChatHandlers", new Utilities.SerializableDictionary<ChatTypes.VoiceChatType, VoiceChatHandler> { { ChatTypes.VoiceChatType.PhotonVoice, photonVoice } });
            Child<Speaker>(spawner.explorePlayerPrefab, "Speaker");

            // The HUD's mic button: its trigger (with the push-to-talk fill under it) takes the click.
            MicButtonManager mic = Child<MicButtonManager>(hud, "Mic Button");
            mic.transform.position = new Vector3(MicButton.x, MicButton.y, 0f);
            Button place = Button(mic.gameObject, "Mic", MicButton);
            GameObject trigger = place.gameObject;
            Object.DestroyImmediate(place);
            EventTrigger micTrigger = trigger.AddComponent<EventTrigger>();
            UiChild<Image>(trigger, "PTT Fill");
            var click = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            click.callback.AddListener(_ => VoiceChatManager.Instance.ToggleMute());
            micTrigger.triggers.Add(click);
            Set(mic, "micTrigger", micTrigger);
            Set(mic, "warningObj", UiChild<Image>(mic.gameObject, "Warning").gameObject);
            foreach (string bind in new[] { "controllerBindUIMute", "controllerBindUIDeafen" })
            {
                GameObject shower = Child(mic.gameObject, bind);
                shower.SetActive(false);
                Set(mic, bind, shower.AddComponent<ControllerBindShower>());
            }
            Parts(mic);
            trigger.transform.SetAsLastSibling(); // the click's target, over the button's parts
            StartSettings.Apply(mic);
            map.micButtons = new MicButtonManager[] { mic, WorldMic(map.mainCamera) };
        }

        /// <summary>
        /// The world-space mic before the main camera: its sprite buttons (the mic's, left, mutes and unmutes; the
        /// headphones', right, deafens and undeafens: B presses it), with the texts and the push-to-talk fill its mic
        /// buttons' part reads. It is a coloured one, so the voice's load initializes it with the others. No sprite button
        /// handler presses them from the pointer: it tests the point with Physics2D.OverlapPoint, which finds the fog of
        /// war's outline first (a trigger over the whole view).
        /// </summary>
        static WorldMicButtonManager WorldMic(Camera camera)
        {
            GameObject go = Child(camera.gameObject, "World Mic");
            go.SetActive(false);
            go.transform.localPosition = new Vector3(0f, 0f, 10f);
            WorldMicButtonManager mic = go.AddComponent<WorldMicButtonManager>();
            mic.isColored = true;
            Set(mic, "micButtonWorld", WorldButton(go, "Mic", StartSettings.WorldMicButtons[0]));
            Set(mic, "deafenButtonWorld", WorldButton(go, "Headphones", StartSettings.WorldMicButtons[1]));
            EventTrigger trigger = Child<EventTrigger>(go, "Mic Trigger");
            UiChild<Image>(trigger.gameObject, "PTT Fill");
            Set(mic, "micTrigger", trigger);
            Set(mic, "warningObj", UiChild<Image>(go, "Warning").gameObject);
            Parts(mic);
            go.SetActive(true);
            return mic;
        }

        /// <summary>A sprite button at its place in the world (centre and size, in world units), with its picture.</summary>
        static SpriteButton WorldButton(GameObject parent, string name, Rect place)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).sizeDelta = place.size;
            go.transform.localPosition = new Vector3(place.x, place.y, 0f);
            go.AddComponent<SpriteRenderer>();
            SpriteButton button = go.AddComponent<SpriteButton>();
            (button.onPress, button.onUpdate, button.onRelease) = (new UnityEngine.Events.UnityEvent(), new UnityEngine.Events.UnityEvent(), new UnityEngine.Events.UnityEvent());
            return button;
        }

        /// <summary>A child of the UI (laid out by a rect transform) holding a component of type T.</summary>
        static T UiChild<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
