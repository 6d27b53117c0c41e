namespace Epic.OnlineServices.Platform
{
	/// <summary>
	/// Which cores the SDK's threads may run on; left unset, the SDK chooses.
	/// </summary>
	public struct InitializeThreadAffinity
	{
	}
}
