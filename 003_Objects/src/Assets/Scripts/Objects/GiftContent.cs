/*
 * Serializable record of five strings that describe a gift box and its message.
 */
using System;

namespace Assets.Scripts.Objects;

[System.Serializable]
public class GiftContent
{

	public string boxType;
	public string to;
	public string from;
	public string message;
	public string senderFname;
}
