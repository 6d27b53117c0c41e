/*
 * Fills a notes panel, hidden until opened, with the look and location of a disguised chameleon
 * for the Fowl Play mode. OnEnable clears imposter icons on every chameleon except the first one
 * holding a mimic, then writes the title and objective. It shows a Chickadee disguise, or a
 * Chicken disguise once its health is at or below two thirds of maximum, and flags the first
 * mimic-holding Chickadee for an icon reveal. Update repeats the sprite checks every frame and
 * rewrites the images only when they differ. Because every chameleon is visited, the last matching
 * one decides what the panel shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Managers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class FowlPlayNotesHandler : MonoBehaviour
	{
		public void OpenPanel()
		{
			base.gameObject.SetActive(true);
		}

		public void ClosePanel()
		{
			base.gameObject.SetActive(false);
		}

		private void Awake()
		{
			// The panel starts hidden. OpenPanel and ClosePanel only toggle the object, so
			// OnEnable runs again on every open.
			base.gameObject.SetActive(false);
		}

		public void OnEnable()
		{
			if (PlayerManager.ChameleonsList.Count != 0)
			{
				IEnumerable<KeyValuePair<byte, RemotePlayer>> chameleonsList = PlayerManager.ChameleonsList;
				// If no chameleon has a mimic, key is the default byte 0, so a player whose id is
				// 0 keeps its icon flag.
				byte key = chameleonsList.FirstOrDefault((KeyValuePair<byte, RemotePlayer> kvp) => kvp.Value.HasMimic).Key;
				foreach (RemotePlayer remotePlayer in from player in PlayerManager.ChameleonsList.Values
				where player.PlayerId != key
				select player)
				{
					remotePlayer.AttemptRevealImposterIcon = false;
				}
				// A local player who is a ghost has its own icon flag cleared too.
				if (PlayerManager.LocalEntity.Role.IsGhost)
				{
					PlayerManager.LocalEntity.AttemptRevealImposterIcon = false;
				}
			}
			this.title.text = string.Concat(new string[]
			{
				Toolbox.ConvertStringToColor("#B22222", "WHERE'S CHICKADEE"),
				Toolbox.ConvertStringToColor("#E27F02", ":"),
				Toolbox.ConvertStringToColor("#B22222", "CHICKEN")
			});
			this.objective.text = "Find a fowl imposter which is disguised as a Chicken or Chickadee player.";
			IEnumerable<KeyValuePair<byte, RemotePlayer>> chameleonsList2 = PlayerManager.ChameleonsList;
			if (chameleonsList2 != null)
			{
				// Where is lazy: this filter and its sprite side effects run only when the ToList
				// below enumerates it.
				IEnumerable<KeyValuePair<byte, RemotePlayer>> chickadeeDisguises = chameleonsList2.Where(delegate(KeyValuePair<byte, RemotePlayer> chameleon)
				{
					if (chameleon.Value.IsMimic)
					{
						return false;
					}
					if (chameleon.Value.IsDisguised && chameleon.Value.IsDisguisedAsChickadee())
					{
						// Entries 0, 1 and 2 fill hat, clothes and skin, so DefaultSprites needs
						// at least three. For ghosts, the ghost sprite handler is reset with
						// SetSprites(null) before its defaults are read.
						Sprite[] sprites = chameleon.Value.SpriteHandler.DefaultSprites;
						if (chameleon.Value.IsGhost)
						{
							chameleon.Value.GhostSpriteHandler.SetSprites(null);
							sprites = chameleon.Value.GhostSpriteHandler.DefaultSprites;
						}
						this.hat.sprite = sprites[0];
						this.clothes.sprite = sprites[1];
						this.skin.sprite = sprites[2];
						// For Chickadee disguises the location text is filled but stays hidden.
						this.location.enabled = false;
						this.location.text = LocationsHandler.GetShortName(chameleon.Value.GetServerLocation());
						return true;
					}
					return false;
				});
				// ToList never returns null, so the check below always passes. The first
				// mimic-holding Chickadee has its imposter icon reveal attempted.
				IEnumerable<KeyValuePair<byte, RemotePlayer>> withMimic = chickadeeDisguises.Where((KeyValuePair<byte, RemotePlayer> kvp) => kvp.Value.HasMimic).ToList<KeyValuePair<byte, RemotePlayer>>();
				if (withMimic != null)
				{
					KeyValuePair<byte, RemotePlayer> keyValuePair = withMimic.FirstOrDefault<KeyValuePair<byte, RemotePlayer>>();
					if (keyValuePair.Value != null)
					{
						keyValuePair = withMimic.FirstOrDefault<KeyValuePair<byte, RemotePlayer>>();
						keyValuePair.Value.AttemptRevealImposterIcon = true;
					}
				}
			}
			IEnumerable<KeyValuePair<byte, RemotePlayer>> chameleonsList3 = PlayerManager.ChameleonsList;
			if (chameleonsList3 != null)
			{
				// The result list is discarded; ToList only forces the filter so that its sprite
				// updates run.
				chameleonsList3.Where(delegate(KeyValuePair<byte, RemotePlayer> chameleon)
				{
					if (chameleon.Value.IsMimic)
					{
						return false;
					}
					if (chameleon.Value.IsDisguised && chameleon.Value.IsDisguisedAsChicken())
					{
						// The local player is measured by actual health and others by server
						// values. Example: a max of 90 gives a threshold of 60, so 60 qualifies
						// and 61 does not.
						if (((chameleon.Value != PlayerManager.LocalEntity) ? chameleon.Value.GetServerHP() : chameleon.Value.GetActualHealth()) <= ((chameleon.Value != PlayerManager.LocalEntity) ? chameleon.Value.GetServerMaxHP() : chameleon.Value.GetActualMaxHealth()) * 2 / 3)
						{
							Sprite[] sprites = chameleon.Value.SpriteHandler.DefaultSprites;
							if (chameleon.Value.IsGhost)
							{
								chameleon.Value.GhostSpriteHandler.SetSprites(null);
								sprites = chameleon.Value.GhostSpriteHandler.DefaultSprites;
							}
							this.hat.sprite = sprites[0];
							this.clothes.sprite = sprites[1];
							this.skin.sprite = sprites[2];
							this.location.enabled = false;
							this.location.text = LocationsHandler.GetShortName(chameleon.Value.GetServerLocation());
							return true;
						}
					}
					return false;
				}).ToList<KeyValuePair<byte, RemotePlayer>>();
			}
		}

		private void Update()
		{
			IEnumerable<KeyValuePair<byte, RemotePlayer>> chameleonsList = PlayerManager.ChameleonsList;
			if (chameleonsList != null)
			{
				chameleonsList.Where(delegate(KeyValuePair<byte, RemotePlayer> chameleon)
				{
					// Mimics and undisguised chameleons are skipped every frame.
					if (chameleon.Value.IsMimic || !chameleon.Value.IsDisguised)
					{
						return false;
					}
					Sprite[] sprites;
					if (!chameleon.Value.IsGhost)
					{
						sprites = chameleon.Value.SpriteHandler.DefaultSprites;
					}
					else
					{
						chameleon.Value.GhostSpriteHandler.SetSprites(null);
						sprites = chameleon.Value.GhostSpriteHandler.DefaultSprites;
					}
					// Detects Chickadee art by sprite name, so that a Chicken disguise wearing it
					// is routed through the health check.
					bool hasChickadeeSprites = sprites[0].name.Contains("chickadeeHat") || sprites[1].name.Contains("chickadee");
					// The inequality checks avoid reassigning identical sprites every frame.
					if (chameleon.Value.IsDisguisedAsChickadee() && (this.hat.sprite != sprites[0] || this.clothes.sprite != sprites[1] || this.skin.sprite != sprites[2]))
					{
						this.hat.sprite = sprites[0];
						this.clothes.sprite = sprites[1];
						this.skin.sprite = sprites[2];
						this.location.enabled = false;
						this.location.text = LocationsHandler.GetShortName(chameleon.Value.GetServerLocation());
						return true;
					}
					// A Chicken disguise with Chickadee-named sprites above the health threshold
					// matches neither this branch nor the next, so the panel keeps its current
					// look.
					if (hasChickadeeSprites && chameleon.Value.IsDisguisedAsChicken())
					{
						if (((chameleon.Value != PlayerManager.LocalEntity) ? chameleon.Value.GetServerHP() : chameleon.Value.GetActualHealth()) <= ((chameleon.Value != PlayerManager.LocalEntity) ? chameleon.Value.GetServerMaxHP() : chameleon.Value.GetActualMaxHealth()) * 2 / 3 && (this.hat.sprite != sprites[0] || this.clothes.sprite != sprites[1] || this.skin.sprite != sprites[2]))
						{
							this.hat.sprite = sprites[0];
							this.clothes.sprite = sprites[1];
							this.skin.sprite = sprites[2];
							this.location.enabled = false;
							this.location.text = LocationsHandler.GetShortName(chameleon.Value.GetServerLocation());
							return true;
						}
					}
					else if (chameleon.Value.IsDisguisedAsChicken() && (this.hat.sprite != sprites[0] || this.clothes.sprite != sprites[1] || this.skin.sprite != sprites[2]))
					{
						this.hat.sprite = sprites[0];
						this.clothes.sprite = sprites[1];
						this.skin.sprite = sprites[2];
						// Only a plain Chicken disguise makes the location text visible.
						this.location.enabled = true;
						this.location.text = LocationsHandler.GetShortName(chameleon.Value.GetServerLocation());
						return true;
					}
					return false;
				}).ToList<KeyValuePair<byte, RemotePlayer>>();
			}
		}

		public Image hat;

		public Image clothes;

		public Image skin;

		public TextMeshProUGUI location;
	}
}
