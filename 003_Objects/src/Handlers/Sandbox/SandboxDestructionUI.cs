/*
 * Drives the sandbox map's building destruction buttons. Initialize sets up every button and links
 * the gamepad navigation helpers, enabling that navigation only when the current mode has
 * destroyable buildings or is the tutorial. A click on a map that is not approved ends in a result
 * message, a cheat reset for one result code and unset buttons; otherwise the button is handed to
 * SandboxOptionsManager. SetBuilding and ResetAllBuildings choose each button's sprite by matching
 * the building type's name against the sprite names.
 */
using Handlers;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.Sandbox
{
    #nullable disable
    public partial class SandboxDestructionUI : MonoBehaviour
    {
      [SerializeField]
      private SandboxDestructionUIButton[] buildingButtons;
      [SerializeField]
      private Sprite[] destroyedBuildingSprites;
      [SerializeField]
      private GamepadNavigationHelper[] destructionNavHelpers;
      /// <summary>
      /// Added to each nav helper's array position to give its attach slot; e.g. with offset 2, the
      /// helper at index 1 attaches on slot 3.
      /// </summary>
      [SerializeField]
      private int navHelpersOffset;

      public void Initialize(GamepadNavHelper helper, ScrollRect mapScroll)
      {
        for (int index = 0; index < this.buildingButtons.Length; ++index)
          this.buildingButtons[index].Initialize(helper, mapScroll);
        for (int index = 0; index < this.destructionNavHelpers.Length; ++index)
        {
          int attachIndex = index + this.navHelpersOffset;
          GamepadNavigationHelper navigationHelper = this.destructionNavHelpers[index];
          // Every building button is attached to every destruction helper on that helper's slot.
          foreach (SandboxDestructionUIButton buildingButton in this.buildingButtons)
            navigationHelper.Attach(buildingButton.navHelper, attachIndex);
          GameModeController instance = SingletonMonoBehaviour<GameModeController>.instance;
          // A missing GameModeController counts as a mode without destroyable buildings, unless
          // the mode is the tutorial.
          if ((instance != null && instance.HasMapFeature(EMapFeature.DestroyableBuildings)) || GameModeController.CurrentGameMode == EGameMode.Tutorial)
          {
            navigationHelper.navigateToEnabled = true;
            navigationHelper.navigateFromEnabled = true;
          }
          else
          {
            navigationHelper.navigateToEnabled = false;
            navigationHelper.navigateFromEnabled = false;
          }
          // Links each helper with every earlier non-null one in both directions, using slot attachIndex
          // toward the new helper and attachIndex - 1 toward the earlier one.
          for (int previousIndex = 0; previousIndex < index; ++previousIndex)
          {
            if (this.destructionNavHelpers[previousIndex] != null)
            {
              this.destructionNavHelpers[previousIndex].Attach(navigationHelper.navHelper, attachIndex);
              this.destructionNavHelpers[index].Attach(this.destructionNavHelpers[previousIndex].navHelper, attachIndex - 1);
            }
          }
        }
      }

      public void OnDestructionButtonClicked(int buildingIndex)
      {
        // When the current mode's map is not approved, the click produces a message instead of a
        // destruction.
        if (!GameModeController.CurrentGameMode.IsMapApproved())
        {
          SandboxResult mapNotApprovedMessage = this.buildingButtons[buildingIndex].GetMapNotApprovedMessage();
          switch (mapNotApprovedMessage)
          {
            // The cheat list is loaded and checked before CancelAllCheats clears it, so
            // allowDestructions keeps whether the completely-destroyed cheat was on. When not all
            // members have downloaded the map, it ends false and the cleared state is not saved.
            case SandboxResult.MapNotApprovedCode:
              bool hasOptedIn = MapDownloadNetworkHandler.AllMembersHaveDownloadedMap();
              bool optedInCheats = false;
              if (hasOptedIn)
              {
                SandboxController.LoadSandboxCheats();
                optedInCheats = SandboxController.sandboxCheats.Contains(Cheats.DestroyableBuildingHealthCompletelyDestroyed);
              }
              SandboxController.CancelAllCheats();
              if (hasOptedIn)
                SandboxController.SaveCheats();
              SandboxController.allowDestructions = optedInCheats;
              break;
          }
          SingletonMonoBehaviour<SandboxOptionsManager>.instance.OnSandboxResult(mapNotApprovedMessage);
          // Every button is unset after the message, whatever the result was.
          foreach (SandboxDestructionUIButton buildingButton in this.buildingButtons)
            buildingButton.UnSetAllButtons();
        }
        else
          SingletonMonoBehaviour<SandboxOptionsManager>.instance.SandboxDestructionButtonClicked(this.buildingButtons[buildingIndex], buildingIndex);
      }

      public void SetBuilding(
        int buildingIndex,
        bool destroyed,
        GodzillaDestroyedBuildingType destroyedBuildingType)
      {
        SandboxDestructionUIButton buildingButton = this.buildingButtons[buildingIndex];
        // A building that is not destroyed is shown with the OutOfBounds type, so reset buildings
        // and undestroyed buildings use the same sprite.
        GodzillaDestroyedBuildingType buildingType = destroyed ? destroyedBuildingType : GodzillaDestroyedBuildingType.OutOfBounds;
        buildingButton.SetSprite(this.GetDestroyedBuildingSprite(buildingType));
        buildingButton.godzillaDestroyedBuildingType = buildingType;
      }

      public Sprite GetDestroyedBuildingSprite(GodzillaDestroyedBuildingType buildingType)
      {
        for (int index = 0; index < this.destroyedBuildingSprites.Length; ++index)
        {
          // Case-insensitive test of whether the enum name contains the sprite name; the first
          // sprite in array order wins, and null is returned when none matches. For example, a
          // sprite named "bounds" would match OutOfBounds.
          if (buildingType.ToString().ToLower().Contains(this.destroyedBuildingSprites[index].name.ToLower()))
            return this.destroyedBuildingSprites[index];
        }
        return null;
      }

      public void ResetAllBuildings()
      {
        // Addresses buildingButtons by each button's own buildingIndex, so that index must be a
        // valid position in the array.
        foreach (SandboxDestructionUIButton buildingButton in this.buildingButtons)
          this.SetBuilding(buildingButton.buildingIndex, false, GodzillaDestroyedBuildingType.OutOfBounds);
      }

      public GamepadNavigationHelper[] GetDestructionNavHelpers() => this.destructionNavHelpers;
    }
}
