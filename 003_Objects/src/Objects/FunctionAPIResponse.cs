/*
 * Result wrapper for a function call: the constructor marks success and keeps the payload, while
 * ErrorResponse sets isFaulted to true, leaves response null and stores the message.
 */
namespace Objects {
	[System.Serializable]
	public class FunctionAPIResponse
	{
		public FunctionAPIResponse(object res)
		{
			this.isFaulted = false;
			this.response = res;
		}
		
		public static FunctionAPIResponse ErrorResponse(string error)
		{
			var firebaseAPIResponse = new FunctionAPIResponse(null);
			firebaseAPIResponse.isFaulted = true;
			firebaseAPIResponse.error = error;
			return firebaseAPIResponse;
		}
		
		public bool isFaulted;
		
		public string error;
		
		public object response;
	}
}
