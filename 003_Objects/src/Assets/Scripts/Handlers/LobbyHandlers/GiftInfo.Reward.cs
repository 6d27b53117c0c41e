using System;

namespace Assets.Scripts.Handlers.LobbyHandlers {
	/// <summary>The kinds of reward picture a gift shows.</summary>
	public enum GiftSpriteType {
		None,
		Seal,
		Emote,
		ChatFrame,
		Avatar,
		Banner
	}

	/// <summary>
	/// The gift as its reward is shown: its name (the id), the kind of reward (the type) and the
	/// reward itself (the value: the id assigned, which also names its picture).
	/// </summary>
	public partial class GiftInfo {
		public string Name => id;

		public GiftSpriteType RewardSpriteType => Enum.TryParse(type, true, out GiftSpriteType kind) ? kind : GiftSpriteType.None;

		public string AssignedID => value;

		public string RewardSpriteName => value;
	}
}
