/*
 * Runs a spot-the-difference task over two parallel rows of detail slots. On enable it picks one
 * random pair as the difference, fills every left/right pair with a sprite from the pool that
 * matches the slot's detailId, and gives the right slot of the chosen pair a different sprite.
 * Each frame a Submit release is checked against the button under the gamepad cursor. That
 * button's name carries the pair index, which SelectDescrepency compares with differenceIndex to
 * either finish or penalise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PaintingDetailPossiblity
{
    public string detailId;

    public Sprite[] possibleSprites;
}

public partial class CheckForForgeries : TaskPanel
{
    /// <summary>
    /// Sprite pools keyed by detailId; entries sharing an id are merged by SelectMany when
    /// candidates are gathered.
    /// </summary>
    [SerializeField] private PaintingDetailPossiblity[] detailPossibilites;

    [SerializeField] private TaskSpotDetail[] rightDetails;

    [SerializeField] private TaskSpotDetail[] leftDetails;

    [SerializeField] private SfxGroup sfx;

    [SerializeField] private RectTransform mainCanvas;

    [SerializeField] private GamepadCursor gamepadCursor;

    private Canvas canvas;

    private int differenceIndex;

    protected override void Awake()
     {
          base.Awake();
          // Cached here because OnEnable writes to the canvas's worldCamera.
          this.canvas = base.GetComponent<Canvas>();
     }
 
     protected override void OnEnable()
     {
          base.OnEnable();
          this.canvas.worldCamera = null;
          // Routes UI selection to the gamepad cursor while the panel is open; OnDisable clears it
          // again.
          UIController.Instance.OverrideSelectedGameObject = this.gamepadCursor.gameObject;
          // Random.Range with ints excludes the upper bound, so the index is 0 to
          // rightDetails.Length - 1. The loop below walks leftDetails but also indexes
          // rightDetails[i], so rightDetails needs at least as many entries as leftDetails.
          this.differenceIndex = UnityEngine.Random.Range(0, this.rightDetails.Length);
          foreach (TaskSpotDetail taskSpotDetail in this.rightDetails)
          {
               taskSpotDetail.SetCircleActive(false);
          }
          foreach (TaskSpotDetail taskSpotDetail2 in this.leftDetails)
          {
               taskSpotDetail2.SetCircleActive(false);
          }
          // Holds every sprite already shown in earlier pairs, so a later pair cannot reuse one of
          // them.
          List<Sprite> savedPossibilities = new List<Sprite>();
          for (int i = 0; i < this.leftDetails.Length; i++)
          {
               bool isDescrepency = i == this.differenceIndex;
               TaskSpotDetail leftDetail = this.leftDetails[i];
               TaskSpotDetail rightDetail = this.rightDetails[i];
               string detailId = leftDetail.detailId;
               Sprite[] candidates = this.detailPossibilites
                    .Where((PaintingDetailPossiblity x) => x.detailId == detailId)
                    .SelectMany((PaintingDetailPossiblity x) => x.possibleSprites)
                    .Where((Sprite x) => !savedPossibilities.Contains(x))
                    .ToArray<Sprite>();
               // When the pool for this id is exhausted, both slots get a null sprite.
               Sprite entry = candidates.Length != 0 ? candidates[UnityEngine.Random.Range(0, candidates.Length)] : null;
               if (!isDescrepency)
               {
                    leftDetail.SetSprite(entry);
                    rightDetail.SetSprite(entry);
               }
               else
               {
                    leftDetail.SetSprite(entry);
                    // The right slot draws from its own id's pool with only the left sprite
                    // excluded. For example, with a pool of {A, B, C} and A on the left, the right
                    // slot gets B or C. Sprites used by earlier pairs are not excluded here.
                    rightDetail.SetSprite(this.GetDetailSprite(rightDetail.detailId, entry));
               }
               // The sprites actually shown are recorded, including the differing right one and
               // any null.
               savedPossibilities.Add(leftDetail.GetImage().sprite);
               savedPossibilities.Add(rightDetail.GetImage().sprite);
          }
     }
 
     private void OnDisable()
     {
          UIController.Instance.OverrideSelectedGameObject = null;
     }
 
     private void Update()
     {
          bool wasReleased = InputManager_Legacy.Instance.CheckKeyUp(KeyAction.Submit);
          if (!wasReleased)
          {
               return;
          }
          if (this.gamepadCursor.buttonUnderCusor)
          {
               // The pair index is the third '_'-separated part of the button name, so
               // "Detail_Button_2" gives 2. A name with fewer parts or a non-numeric part throws.
               int index = int.Parse(this.gamepadCursor.buttonUnderCusor.name.Split('_', StringSplitOptions.None)[2]);
               this.SelectDescrepency(index);
          }
     }
 
     private Sprite GetDetailSprite(string detailId, Sprite exclusion = null)
     {
          Sprite[] sprites = this.detailPossibilites
               .Where((PaintingDetailPossiblity x) => x.detailId == detailId)
               .SelectMany((PaintingDetailPossiblity x) => x.possibleSprites)
               .Where((Sprite x) => x != exclusion)
               .ToArray<Sprite>();
          if (sprites.Length == 0)
          {
               return null;
          }
          return sprites[UnityEngine.Random.Range(0, sprites.Length)];
     }
 
     public void SelectDescrepency(int index)
     {
          // Only the pair chosen in OnEnable counts; success closes the panel and skips the error
          // feedback below.
          if (index == this.differenceIndex)
          {
               UIController.Instance.PlayLocalSound(AudioTypes.UI, "stenoComplete");
               UIController.LocalPlayer.TryTriggerAction(TriggerActions.DL);
               this.ClosePanel();
               return;
          }
          UIController.Instance.PlayLocalSound(AudioTypes.UI, "stenoError");
          UIController.Instance.shakeController.ShakeCinemachine(0.25f, 2.5f);
          base.Stamp_Tool(1);
     }
}
