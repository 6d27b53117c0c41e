/*
 * A serializable record of a user's unlockable, with its timestamp and gift details.
 */
using System;

namespace Objects;

[Serializable]
public partial class UserUnlockable
{
	public string gameName;

	public long timestamp;

	public int giftBox;

	public string giftBoxID;

	public string giftFrom;

	public string giftMsg;

	public long giftOpenedAt;
}
