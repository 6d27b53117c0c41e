/*
 * Declares an empty constructor and an empty static ListenForImpressions taking a string callback.
 */
using System;

using UnityEngine;

public class GAMopubIntegration
{
	public GAMopubIntegration()
	{
		
	}
	
	public static void ListenForImpressions(Action<string> callback)
	{
	}

}
