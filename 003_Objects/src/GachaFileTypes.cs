/*
 * Serializable gacha file kinds: Image is 0 and Audio is 1.
 */
using System;

[Serializable]
public enum GachaFileTypes
{
	Image,
	Audio
}
