/*
 * Serializable record of one account's profile and status fields; passwordUpdatedAt is held as a
 * number, but createdAt and lastLoginAt are strings.
 */
using System;
using UnityEngine;

namespace Objects {
	[Serializable]
	public class FirebaseAccountUser
	{
		public string localId;
		public string email;
		public bool emailVerified;
		public string displayName;
		public string photoUrl;
		public string passwordHash;
		public double passwordUpdatedAt;
		public bool disabled;
		public string createdAt;
		public string lastLoginAt;
		public bool customAuth;
		public FirebaseAccountUser()
		{
		}
	}
}
