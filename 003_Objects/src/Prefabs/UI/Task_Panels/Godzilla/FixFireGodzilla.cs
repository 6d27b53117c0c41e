/*
 * Adds a destruction state to the fire task that picks background 1 or 0 by the flag, disables the
 * FixFire component and turns colliders off.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Godzilla {
public class FixFireGodzilla : FixFire, IDestructableTask {
  [Header("Godzilla")]
  [SerializeField] private Image background;
  [SerializeField] private Sprite[] backgroundSprites;

    public void OnDestruction(bool _isDark) {
        background.sprite = backgroundSprites[_isDark ? 1 : 0];

        gameObject.GetComponent<FixFire>().enabled = false;
        CollisionController.CollidersEnabled = false;
    }
}
}
