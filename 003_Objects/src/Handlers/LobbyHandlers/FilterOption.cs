/*
 * A filter's localization key and the text shown when the key has no translation.
 */
using System;
using UnityEngine;

namespace Handlers.LobbyHandlers
{
	[Serializable]
	public class FilterOption
	{
		public string key;

		public string fallback;


		public FilterOption()
		{
		}
	}
}
