/*
 * Declares an empty constructor and an empty static ListenForImpressions taking a two-string
 * callback.
 */
using System;
using UnityEngine;

public class GAAequusIntegration
{
	public GAAequusIntegration()
	{
		
	}
	
	public static void ListenForImpressions(Action<string, string> callback)
	{
	}

}
