/*
 * Serializable NPC records: NPCInfo holds identity, facing and cosmetic, while NPC adds a position
 * as two floats, message and speaker state, colliders, a spawn flag and an owner string.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class NPCInfo
{
	public string id;

	public string name;

	public bool facingRight;

	public NPCCosmetic cosmetic;
}

[Serializable]
public partial class NPC
{
	public string id;

	public string name;

	public float locationX;

	public float locationY;

	public bool facingRight;

	public bool messagePending;

	public int currentSpeaker;

	public NPCCosmetic cosmetic;

	public NPCColliders colliders;

	public bool canSpawn;

	public string owner;
}
