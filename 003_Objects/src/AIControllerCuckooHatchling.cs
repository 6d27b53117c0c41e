/*
 * Hatchling AI that cannot be targeted, stays out of the playable list and ignores requests to
 * become invisible; being made visible only brings its sprite to the front. When it spawns on the
 * owning client, it rewrites each room's 4×4 bit matrix in the zone data to the identity pattern
 * (true only where row equals column) before the base spawn runs.
 */
using System;
using GameAnalyticsSDK;
using Handlers;
using Managers;
using UnityEngine;

public class AIControllerCuckooHatchling : AIController
{
	public override bool CanBeTargeted
	{
		get
		{
			return false;
		}
	}

	protected override bool AddEntityToPlayableList
	{
		get
		{
			return false;
		}
	}

	public override void Spawn(AIEntityData _data, Vector2 _spawnPosition, float _speed, bool _canBeSpectate, EAnimatedEffect _despawnEffect, AIEntityPropertiesData _propertiesData, CosmeticsData _cosmetics)
	{
		bool photonMine = this.pv.photonView.IsMine;
		if (photonMine)
		{
			this.SetBitsForCuckoo();
		}
		base.Spawn(_data, _spawnPosition, _speed, _canBeSpectate, _despawnEffect, _propertiesData, _cosmetics);
	}

	public override void MakeInvisible(bool isFakeDeath = false)
	{
	}

	public override void MakeVisible(bool changePlayerColor = true)
	{
		base.PutSpriteOnFront();
	}

	/// <summary>
	/// If anything throws, the exception is logged and OverrideZonesData is never reached, so a
	/// partly rewritten copy is not passed on.
	/// </summary>
	private void SetBitsForCuckoo()
	{
		try
		{
			StoredZonesBuilder zonesData = ZonesHandler.GetZonesData();
			foreach (StoredZoneBuilder storedZoneBuilder in zonesData.Zones)
			{
				foreach (StoredRoomBuilder storedRoomBuilder in storedZoneBuilder.Rooms)
				{
					for (int i = 0; i < 4; i++)
					{
						for (int j = 0; j < 4; j++)
						{
							storedRoomBuilder.Bits.Data[i, j] = (j == i);
						}
					}
				}
			}
			ZonesHandler.OverrideZonesData(zonesData, false, false);
		}
		catch (Exception ex)
		{
			StaticInstanceHandler<CrashAppsHandler>.Instance.CrashApps.LogHandledException(ex);
		}
	}
}
