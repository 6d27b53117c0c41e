/*
 * MonoBehaviour whose only member, a static ListenForImpressions taking a string callback, has an
 * empty body.
 */
using System;

using UnityEngine;

public class GAHyperBidIntegration : MonoBehaviour
{
	public static void ListenForImpressions(Action<string> callback)
	{
	}

}
