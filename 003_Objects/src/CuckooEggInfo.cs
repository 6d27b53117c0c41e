/*
 * Serializable struct recording one cuckoo egg: its string id, room, map dimension, x and y
 * position, size and an interactable flag.
 */
using System;
using UnityEngine;

[Serializable]
public partial struct CuckooEggInfo
{
	public CuckooEggInfo(string id, string room, EMapDimension dimension, float x, float y, float size)
	{
		this.id = null;
		this.room = null;
		this.dimension = default(EMapDimension);
		this.x = 0f;
		this.y = 0f;
		this.size = 0f;
		this.interactable = false;
	}

	public Vector2 GetPosition()
	{
		return default(Vector2);
	}

	public void SetInteractable(bool interactable)
	{
	}

	public string id;

	public string room;

	public EMapDimension dimension;

	public float x;

	public float y;

	public float size;

	public bool interactable;
}
