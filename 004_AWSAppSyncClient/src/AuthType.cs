namespace AWS.AppSync.Client
{
	public enum AuthType
	{
		
		/// <summary>
		/// No authorization; also the default value of an AuthType field.
		/// </summary>
		None,
		/// <summary>
		/// Authorization API_KEY
		/// </summary>
		APIKey,
		/// <summary>
		/// Cognito User pool authorization
		/// </summary>
		UserPool,
		/// <summary>
		/// AWS_IAM Authorization
		/// </summary>
		IAM,
	}
}
