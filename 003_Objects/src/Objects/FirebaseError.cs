/*
 * Serializable wrapper whose error field nests a FirebaseErrorInner carrying the message.
 */
using System;

namespace Objects {
	[Serializable]
	public class FirebaseError
	{
		public FirebaseError()
		{
		}
		public FirebaseErrorInner error;
	}
}
