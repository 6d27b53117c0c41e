/*
 * Serializable holder for an array of FirebaseUserInfo entries under users.
 */
using System;
using UnityEngine;

namespace Objects {
	[Serializable]
	public class FirebaseUserData
	{
		public FirebaseUserData()
		{
		}
		
		public FirebaseUserInfo[] users;
	}
}
