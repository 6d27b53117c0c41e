using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Shop
{
    /// <summary>
    /// Button handler for restoring store purchases; both methods currently have empty bodies.
    /// </summary>
    public class RestorePurchases : MonoBehaviour
    {
        private void Start()
        {
        }

        public void ClickRestorePurchaseButton()
        {
        }
    }
}
