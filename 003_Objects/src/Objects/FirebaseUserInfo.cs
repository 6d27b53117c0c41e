/*
 * Serializable record of a signed-in user's tokens, id, email and verification flag.
 */
using System;

namespace Objects {
	[Serializable]
	public class FirebaseUserInfo
	{
		public string refreshToken;
		
		public string localId;
		public string idToken;
		public string email;
		
		public bool emailVerified;
		
		public FirebaseUserInfo()
		{
		}
	}
}
