using Photon.Pun;
using UnityEngine;

namespace Managers.GameManagers {
	public partial class HootAndSeekManager {
		/// <summary>Whether the mode started connected to its room; it is told in the log when not.</summary>
		public bool StartedConnected { get; private set; }

		private void CheckForConnectionCurrentState() {
			this.StartedConnected = PhotonNetwork.IsConnectedAndReady && PhotonNetwork.InRoom;
			if (!this.StartedConnected)
				Debug.LogWarning("[HootAndSeek] the mode started without a room connection");
		}

		/// <summary>The roles start: the on-screen joysticks aim (EndRoles puts them back).</summary>
		private void StartRoles() {
			foreach (VirtualJoystick joystick in VirtualJoystick.All)
				joystick.SetMode(VirtualJoystick.EJoystickMode.AIM);
		}
	}
}
