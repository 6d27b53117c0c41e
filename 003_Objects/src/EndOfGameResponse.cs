/*
 * BackendResponse subclass that carries its EndOfGameResults payload in body.
 */
using System;
using Objects;

[Serializable]
public class EndOfGameResponse : BackendResponse
{
	public EndOfGameResponse()
	{
	}

	public EndOfGameResults body;
}
