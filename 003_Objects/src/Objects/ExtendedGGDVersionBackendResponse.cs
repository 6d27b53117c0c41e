/*
 * Backend response whose body carries an ExtendedGGDVersionResponse and adds nothing else.
 */
using System;

namespace Objects;

[Serializable]
public class ExtendedGGDVersionBackendResponse : BackendResponse
{
	public ExtendedGGDVersionResponse body;
}
