/*
 * Serializable pet entry linking an id to the animator controllers used in game and in the UI,
 * with separate scales for world placement and shop display.
 */
using System;
using Managers;
using UnityEngine;

namespace Objects
{
    [Serializable]
    public class PetID
    {
        [SerializeField]
        public string Id;

        [SerializeField]
        public RuntimeAnimatorController animator;

        [SerializeField]
        public RuntimeAnimatorController uiAnimator;

        [SerializeField]
        public Vector3 localScale;

        [SerializeField]
        public Vector3 shopScale;
    }
}
