/*
 * Serializable plain class holding a sprite with string id, type and value fields.
 */
namespace Assets.Scripts.Handlers.LobbyHandlers {
	[System.Serializable]
	public partial class GiftInfo {
		public UnityEngine.Sprite sprite;
		public string id;
		public string type;
		public string value;
	}
}
