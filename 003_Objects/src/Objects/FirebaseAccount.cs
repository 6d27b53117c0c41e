/*
 * Serializable holder for an array of FirebaseAccountUser records under a users field.
 */
using System;

namespace Objects {
	[Serializable]
	public class FirebaseAccount
	{
		public FirebaseAccount()
		{
		}
		public FirebaseAccountUser[] users;
	}
}
