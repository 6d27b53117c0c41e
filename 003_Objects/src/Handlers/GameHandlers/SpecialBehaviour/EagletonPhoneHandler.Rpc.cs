using Photon.Pun;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class EagletonPhoneHandler
	{
		/// <summary>A player picked up (or hung up) a phone: updates who holds it on this client.</summary>
		[PunRPC]
		public void SetUsersInPhoneRPC(byte phoneIndex, string playerId, string location, bool pickedUp)
		{
			SetUsersInPhone(new object[] { phoneIndex, playerId, location, pickedUp });
		}

		/// <summary>The player holding each phone (empty when nobody does).</summary>
		public string[] UsersInPhone => usersInPhone;
	}
}
