namespace Objects;

public partial class RequestState
{
	/// <summary>
	/// How a request ended, as the wallet and sign-in callers name it.
	/// </summary>
	public enum Type
	{
		SUCCESS,
		FAILED
	}

	/// <summary>
	/// The fault flag as a Type: a FAILED state is faulted.
	/// </summary>
	public Type type
	{
		get => isFaulted ? Type.FAILED : Type.SUCCESS;
		set => isFaulted = value == Type.FAILED;
	}

	public bool isSuccess => !isFaulted;

	/// <summary>The message that came with the answer: why it failed, or what it said.</summary>
	public string message;
}
