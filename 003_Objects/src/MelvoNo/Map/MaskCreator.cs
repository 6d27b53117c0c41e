/*
 * Unity component that holds two inspector-assigned references: a Transform to export under, and
 * an EditorAsset, which wraps a serialized asset GUID string. No methods act on them here.
 */
using MelvoNo;
using ImaginationOverflow.UniversalDeepLinking;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

#pragma warning disable 618
namespace MelvoNo.Map
{
    public class MaskCreator : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("Careful, it will clean the hierarchy children of that one! So be careful when you manually put something under this one")]
        private Transform exportParent;

        [SerializeField]
        private EditorAsset data;

        // RVA: 0x5398D0 Offset: 0x5384D0 Length: 7
        public MaskCreator()
		{
		}
	}
}
