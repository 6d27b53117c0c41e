/*
 * Serializable inner error part, holding only a message string.
 */
namespace Objects {
	[System.Serializable]
	public class FirebaseErrorInner
	{
		public FirebaseErrorInner()
		{
		}
		public string message;
	}
}
