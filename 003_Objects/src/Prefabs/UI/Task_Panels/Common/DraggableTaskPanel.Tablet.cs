using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The tablet's games a panel can be.</summary>
public enum Games
{
    None,
    BrushTeeth,
    PutUpTent
}

/// <summary>
/// The panel as a game on the tablet: the tablet's frame, the game's panel (its button, the
/// gamepad's cursor, whether an item is dragged, the puzzle area), the game the panel is, and the
/// effects it plays.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    [Header("Tablet")]
    [SerializeField] private Button tabletButton;
    [SerializeField] private Transform puzzleArea;
    [SerializeField] private ParticleSystem[] effectPrefabs = new ParticleSystem[0];

    /// <summary>The tablet game this panel is.</summary>
    [SerializeField] protected Games game;

    private GamePanel gamePanel;
    private TabletFrame tablet;
    private PanelEffects effects;

    /// <summary>The game's panel on the tablet.</summary>
    protected GamePanel Panel => gamePanel ??= new GamePanel(this);

    /// <summary>The tablet the game is shown on.</summary>
    protected TabletFrame TabletPanel => tablet ??= new TabletFrame(this);

    /// <summary>The effects the panel plays.</summary>
    protected PanelEffects EffectsHandler => effects ??= new PanelEffects(effectPrefabs);

    /// <summary>The game on the tablet now: this panel's while it is open, none otherwise.</summary>
    protected Games CurrentGame => isActiveAndEnabled ? game : Games.None;

    /// <summary>The game's panel: its button, the gamepad's cursor, the item dragged, its puzzle area.</summary>
    public partial class GamePanel
    {
        private readonly DraggableTaskPanel owner;

        public GamePanel(DraggableTaskPanel owner)
        {
            this.owner = owner;
            Button = new PanelButton(owner.tabletButton);
        }

        /// <summary>The button that ends the game.</summary>
        public PanelButton Button { get; }

        /// <summary>The cursor a gamepad moves over the game (none without one).</summary>
        public GamepadCursor GamepadCursor => owner.gamepadCursor;

        /// <summary>Set while an item of the game is dragged.</summary>
        public bool Dragged { get; set; }

        /// <summary>The area the game's pieces are put together in.</summary>
        public Transform Puzzle => owner.puzzleArea != null ? owner.puzzleArea : owner.transform;
    }

    /// <summary>The game's button and the canvas it is drawn on.</summary>
    public class PanelButton
    {
        private readonly Button button;

        public PanelButton(Button button) => this.button = button;

        public Canvas canvas => button != null ? button.GetComponentInParent<Canvas>() : null;

        public bool interactable
        {
            get => button != null && button.interactable;
            set
            {
                if (button != null)
                    button.interactable = value;
            }
        }
    }

    /// <summary>The tablet's frame: the canvas the games are drawn on.</summary>
    public class TabletFrame
    {
        private readonly DraggableTaskPanel owner;

        public TabletFrame(DraggableTaskPanel owner) => this.owner = owner;

        public Canvas canvas => owner.canvas != null ? owner.canvas : owner.GetComponentInParent<Canvas>();
    }

    /// <summary>The panel's effects, by index.</summary>
    public class PanelEffects
    {
        private readonly ParticleSystem[] prefabs;

        public PanelEffects(ParticleSystem[] prefabs) => this.prefabs = prefabs ?? new ParticleSystem[0];

        /// <summary>Plays effect index on the spot given (looping when asked); null when there is no such effect.</summary>
        public ParticleSystem PlayEffect(int index, RectTransform at, bool loop)
        {
            if (index < 0 || index >= prefabs.Length || prefabs[index] == null)
                return null;
            ParticleSystem effect = Instantiate(prefabs[index], at, false);
            var main = effect.main;
            main.loop = loop;
            effect.Play();
            return effect;
        }
    }

    public partial class DraggableItem
    {
        private GamePanel tabletPanel;
        private Action onPickUp;
        private Action onRelease;
        private RectTransform dropTrigger;
        private Func<Collider2D, bool> dropFilter;

        /// <summary>Where the item was let go: the collider under its trigger that the game takes, or null.</summary>
        public Collider2D DropTarget { get; private set; }

        /// <summary>
        /// A piece of a tablet game: dragged by the pointer (through the camera of the last canvas
        /// given), with callbacks when it is picked up and let go; where it lands is the collider
        /// under its trigger that the filter takes.
        /// </summary>
        public DraggableItem(GamePanel panel, RectTransform item, Action onPickUp, Action onRelease,
            RectTransform trigger, Func<Collider2D, bool> dropFilter, Canvas[] canvases)
        {
            tabletPanel = panel;
            heldItem = item;
            this.onPickUp = onPickUp;
            this.onRelease = onRelease;
            dropTrigger = trigger;
            this.dropFilter = dropFilter;
            Canvas last = canvases?.LastOrDefault(c => c != null);
            dragCamera = last != null ? last.worldCamera : null;
            if (item != null)
            {
                TabletDragHandle handle = item.GetComponent<TabletDragHandle>() ?? item.gameObject.AddComponent<TabletDragHandle>();
                handle.Item = this;
            }
        }

        /// <summary>The pointer picked the piece up.</summary>
        internal void TabletPickUp()
        {
            if (heldItem == null)
                return;
            grabOffset = heldItem.position - PointerPosition();
            IsDragging = true;
            DropTarget = null;
            if (tabletPanel != null)
                tabletPanel.Dragged = true;
            onPickUp?.Invoke();
        }

        /// <summary>The pointer let the piece go: where it landed is looked up.</summary>
        internal void TabletRelease()
        {
            IsDragging = false;
            if (tabletPanel != null)
                tabletPanel.Dragged = false;
            DropTarget = FindDropTarget();
            onRelease?.Invoke();
        }

        private Collider2D FindDropTarget()
        {
            Collider2D trigger = dropTrigger != null ? dropTrigger.GetComponent<Collider2D>()
                : heldItem != null ? heldItem.GetComponent<Collider2D>() : null;
            if (trigger == null)
                return null;
            var overlaps = new List<Collider2D>();
            trigger.OverlapCollider(new ContactFilter2D(), overlaps);
            return overlaps.FirstOrDefault(c => dropFilter == null || dropFilter(c));
        }
    }

    /// <summary>Hands the pointer's drag of a tablet piece to its item.</summary>
    public class TabletDragHandle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public DraggableItem Item;

        public void OnBeginDrag(PointerEventData eventData) => Item?.TabletPickUp();

        public void OnDrag(PointerEventData eventData) => Item?.DragItem();

        public void OnEndDrag(PointerEventData eventData) => Item?.TabletRelease();
    }
}
