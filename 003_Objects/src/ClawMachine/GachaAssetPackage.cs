/*
 * Groups the sprite asset records for gacha machines, each with an id, a file name, a download
 * handle and a hash. A second record type pairs an audio download with an id and a hash, but it
 * has no file name.
 */
using System;
using Firebase;
using Objects;
using Assets.Scripts.Objects;
using UnityEngine;

namespace ClawMachine
{
    [Serializable]
    public class GachaAssetPackage
    {
        public GachaSpriteAssetData[] gachaSpriteAssets;

        public GachaSpriteAssetData GetSpriteAsset(string key) => null;

        public bool HasSpriteAsset(string key) => false;

        public DownloadPackage CreateDownloadPackage(GachaMachine machine) => null;
    }
    
    [Serializable]
    public class GachaSpriteAssetData
    {
        public string id;
        public string fileName;
        public SpriteDownload download;
        public string hash;
    }
    
    [Serializable]
    public class GachaAudioAssetData
    {
        public string id;
        public AudioClipDownload download;
        public string hash;
    }
}
