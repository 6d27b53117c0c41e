/*
 * Base request outcome: whether it faulted, and the error, if any.
 */
using System;

namespace Objects;

[Serializable]
public partial class RequestState
{
	public bool isFaulted;

	public RequestError error;
}
