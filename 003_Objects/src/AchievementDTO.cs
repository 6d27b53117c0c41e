/*
 * Holds an achievement id together with its image URL and hash.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using Firebase.Auth;

[System.Serializable]
public class AchievementDTO
{
    public int id;
    public string imageUrl;
    public string hash;
}
