/*
 * Keeps a static helper reference; Instance returns it, or null when it is unset or destroyed.
 */
using UnityEngine;

namespace Google.Impl
{
	public class SignInHelperObject : MonoBehaviour
	{
		private static SignInHelperObject instance;

		internal static SignInHelperObject Instance
		{
			get
			{
				if (instance == null)
				{
					return null;
				}

				return instance;
			}
		}
	}
}
