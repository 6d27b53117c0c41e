/*
 * Serializable holder for an error reported as a single plain string.
 */
using System;

namespace Objects {
	[Serializable]
	public class FirebaseRawError
	{
		public FirebaseRawError()
		{
		}
		
		public string error;
	}
}
