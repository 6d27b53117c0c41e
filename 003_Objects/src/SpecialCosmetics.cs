/*
 * Holds a hat id and a clothes id. The parameterless constructor leaves both null.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialCosmetics
{
    public string hat;
    public string clothes;
    public SpecialCosmetics() { }
    public SpecialCosmetics(string _hat, string _clothes) {
        hat = _hat;
        clothes = _clothes;
    }
}
