/*
 * Keyboard hooks checked every physics step. The Up arrow shuffles the package deck; the Down
 * arrow ends the red capsule king round, but only while it is in the enigma state.
 */
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public class PlayerTestMovement : MonoBehaviour
    {
        public Vector3 targetPosition;
        private Camera mainCamera;
        
        private void Start()
        {
            mainCamera = Camera.main;
        }
        
        private void FixedUpdate()
        {
            // Up is checked first and returns, so pressing both keys in the same step only
            // shuffles.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                PackageHandler.Instance.ShuffleDeck();
                return;
            }
            
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (RedCapsuleUpdatedRoundKingHandler.Instance.CurrentKingRoundState == ERedCapsuleKingRoundState.EnigmaState)
                    RedCapsuleUpdatedRoundKingHandler.Instance.EndRound();
                
                return;
            }
        }
    }
}
