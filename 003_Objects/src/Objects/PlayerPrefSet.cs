/*
 * One preference entry: a key, a boxed value whose kind PrefType gives as int, string or float,
 * and an encrypted flag.
 */
using System;
using Handlers;
using Newtonsoft.Json;
using UnityEngine;

namespace Objects;

public class PlayerPrefSet
{
	public enum PrefType
	{
		Int,
		String,
		Float
	}

	public PrefType type;

	public string key;

	public object value;

	public bool encrypted;
}
