/*
 * Extends the minimap with visuals for destroyed buildings. StartBuildingDestroyed plays a 0.7
 * second explosion flipbook on one or two overlay images. SetBuildingDestroyed then swaps the
 * affected building images to their destroyed versions and re-initializes the player map
 * indicator. At game start, the minimap's open and close callbacks are set to toggle that
 * indicator's ready state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class GodzillaMiniMapHandler : MiniMapHandler
	{
		public override void OnGameStart()
		{
			base.OnGameStart();
			// Plain assignment replaces any earlier open and close callbacks on MapZoomHandler.
			MapZoomHandler.OnMiniMapOpened = delegate()
			{
				if (!MapPanel.PlayerCurrentMapIndicator.IsReady)
				{
					MapPanel.PlayerCurrentMapIndicator.SetReady(true);
				}
			};
			MapZoomHandler.OnMiniMapClosed = delegate()
			{
				if (MapPanel.PlayerCurrentMapIndicator.IsReady)
				{
					MapPanel.PlayerCurrentMapIndicator.SetReady(false);
				}
			};
		}

		public void StartBuildingDestroyed(int buildingIndex)
		{
			// Indices 0, 1, 3 and 4 also show the second explosion image; index 2 uses only the
			// first.
			bool isMultiExplosion = buildingIndex == 0 || buildingIndex == 1 || buildingIndex == 4 || buildingIndex == 3;
			int explosionSpriteIndex = 0;
			// The tween runs from 0 to the sprite count minus 0.01, so its floor never reaches the
			// count. With 7 sprites, frames 0–6 each hold for about 0.1 seconds.
			// explosionSpriteIndex starts at 0 because onStart already shows frame 0, so updates
			// swap sprites only on a new frame.
			LeanTween.value(0f, (float)this.GetTotalExplosionSprites() - 0.01f, 0.7f).setEaseLinear().setLoopClamp(1).setOnUpdate(delegate(float val)
			{
				int spriteIndex = Mathf.FloorToInt(val);
				if (this.GetExplosionSprite(spriteIndex) != null && explosionSpriteIndex != spriteIndex)
				{
					this.UpdateExplosionSprite(spriteIndex);
					explosionSpriteIndex = spriteIndex;
				}
			}).setOnStart(delegate()
			{
				this.UpdateExplosionSprite(0);
				this.ToggleExplosionImage(true, isMultiExplosion);
			}).setOnComplete(delegate()
			{
				this.ToggleExplosionImage(false, false);
				this.SetBuildingDestroyed(buildingIndex, true);
			});
		}

		public void SetBuildingDestroyed(int buildingIndex, bool destroyed)
		{
			if (this.destroyedBuildings.Length == 0)
			{
				return;
			}
			// Index to entries: -1 (BLANK_GODZILLA_BUILDING_INDEX) covers all five, 0 covers
			// entries 0 and 1, and 1–3 cover entries 2–4. A non-empty array therefore needs at
			// least five entries. Any other value only logs a warning.
			switch (buildingIndex)
			{
			case -1:
				this.destroyedBuildings[0].SetDestroyed(destroyed);
				this.destroyedBuildings[1].SetDestroyed(destroyed);
				this.destroyedBuildings[2].SetDestroyed(destroyed);
				this.destroyedBuildings[3].SetDestroyed(destroyed);
				this.destroyedBuildings[4].SetDestroyed(destroyed);
				break;
			case 0:
				this.destroyedBuildings[0].SetDestroyed(destroyed);
				this.destroyedBuildings[1].SetDestroyed(destroyed);
				break;
			case 1:
				this.destroyedBuildings[2].SetDestroyed(destroyed);
				break;
			case 2:
				this.destroyedBuildings[3].SetDestroyed(destroyed);
				break;
			case 3:
				this.destroyedBuildings[4].SetDestroyed(destroyed);
				break;
			default:
				Services.Logger.Warn(string.Format("SetDestroyedBuilding buildingIndex is out of range! Index : {0}", buildingIndex));
				break;
			}
			// The indicator is re-initialized even after an unmapped index.
			MapPanel.PlayerCurrentMapIndicator.Initialize();
		}

		public void SetDestroyedBuildingSprite(Image image, GodzillaDestroyedBuildingType buildingType)
		{
		}

		public void UpdateExplosionSprite(int index)
		{
			if (this.explosionImage == null)
			{
				return;
			}
			// Both overlay images always carry the same frame; an out-of-range index gives a null
			// sprite.
			this.explosionImage[0].sprite = this.GetExplosionSprite(index);
			this.explosionImage[1].sprite = this.GetExplosionSprite(index);
		}

		public void ToggleExplosionImage(bool toggle, bool isMultiExplosion)
		{
			if (this.explosionImage == null)
			{
				return;
			}
			this.explosionImage[0].enabled = toggle;
			this.explosionImage[1].enabled = (toggle && isMultiExplosion);
		}

		public int GetTotalExplosionSprites()
		{
			return this.explosionSprites.Length;
		}

		public Sprite GetExplosionSprite(int index)
		{
			if (index >= this.explosionSprites.Length || index < 0)
			{
				return null;
			}
			return this.explosionSprites[index];
		}

		public const int BLANK_GODZILLA_BUILDING_INDEX = -1;

		public const float EXPLOSION_X_OFFSET = 14.25f;

		public const float EXPLOSION_Y_OFFSET = 50f;

		[SeparatorAttribute("Godzilla MiniMap Handler Settings", true)]
		[SerializeField]
		private GodzillaMiniMapHandler.DestroyedBuilding[] destroyedBuildings;

		[SerializeField]
		private Sprite[] destroyedBuildingSprites;

		[SerializeField]
		private Image[] explosionImage;

		[SerializeField]
		private Sprite[] explosionSprites;

		[Serializable]
		public struct DestroyedBuilding
		{
			/// <summary>
			/// Hiding uses both the enabled flag and zero alpha; restoring sets alpha back to 1.
			/// </summary>
			public void SetDestroyed(bool destroyed)
			{
				this.objectToDisableOnDestroy.enabled = !destroyed;
				this.objectToDisableOnDestroy.color = (destroyed ? new Color(1f, 1f, 1f, 0f) : new Color(1f, 1f, 1f, 1f));
				this.objectToEnableOnDestroy.enabled = destroyed;
			}

			public Image objectToEnableOnDestroy;

			public Image objectToDisableOnDestroy;
		}
	}
}
