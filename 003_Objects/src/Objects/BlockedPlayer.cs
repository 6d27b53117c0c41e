/*
 * One serializable block-list entry, with target uid, action id, name, note and creation stamp.
 */
using System;

namespace Objects;

[Serializable]
public class BlockedPlayer
{
	public string key;

	public string targetUid;

	public int actionId;

	public string name;

	public string note;

	public string createdAt;
}
