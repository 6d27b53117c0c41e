/*
 * Wraps the quick play elements, held in Version, of an extended version reply.
 */
using System;

namespace Objects;

[Serializable]
public class ExtendedGGDVersionResponse
{
	public QuickPlayElements Version;
}
