/*
 * Lets a Coroner hold a count of extra votes and shows it on its card text and sprite colour. The
 * count arrives through SetExtraVoteCount, either directly or from a replicated SetColor message.
 * That message also recolours a dead local Coroner by its remaining votes, computed against
 * MAX_EXTRA_VOTES.
 */
using Handlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Coroner)]
    public partial class Coroner : Goose
    {
        public const byte MAX_EXTRA_VOTES = 5;
        /// <summary>
        /// Written only when IsLocalPlayer holds, so on other clients it stays 0 while the card
        /// text shows the replicated count.
        /// </summary>
        private int extraVoteCount;
        
        public override string Name => "Coroner";
        public override string SpotlightText => "Your handy friend is the Medic.";
        public override int Difficulty => 0;
        public override bool HasSpotlightOverride => false;

        #region Coroner Logic Start

        public void SetExtraVoteCount(int newCount)
        {
            // A pet copy ignores the update entirely.
            if (IsMyPet) return;
            
            if (IsLocalPlayer)
            {
                extraVoteCount = newCount;
                
                LayoutView.Instance.myExtraVoteCounter.SetVisibility(true);
            }
            
            NetworkAccessor(() =>
            {
                LayoutView view = UserInterface.GetView(ViewName) as LayoutView;
                if (view != null)
                {
                    view.GetCardUIFromID(PlayerId)
                        .UpdateExtraVoteText(newCount);
                }

                Color color = Color.white;

                // Sprite colour by count: 4 or more is magenta, 3 yellow, 2 orange, 1 red, and 0
                // or less grey.
                if (newCount >= 4)
                {
                    color = Color.magenta;
                } 
                else if (newCount == 3) 
                {
                    color = Color.yellow;
                } 
                else if (newCount == 2) 
                {
                    // orange
                    color = new Color(1f, 0.502f, 0f);
                } 
                else if (newCount == 1) 
                {
                    color = Color.red;
                } 
                else if (newCount <= 0) 
                {
                    color = Color.grey;
                }
            
                gameObject.GetComponent<SpriteRenderer>().color = color;                        
            });
        }
        
        public int GetExtraVotesCount() => extraVoteCount;

        /// <summary>
        /// Remaining is 5 minus the count: a count of 2 gives 3, and a count above 5 gives a
        /// negative result.
        /// </summary>
        public int GetExtraVotesRemaining() => MAX_EXTRA_VOTES - extraVoteCount;

        public override void OnReplication(params string[] replicationData)
        {
            switch (replicationData[0])
            {
                // set pet color
                case "SetColor":
                    // The second element must parse as an int or int.Parse throws; after updating,
                    // a dead local Coroner is recoloured by its remaining votes.
                    SetExtraVoteCount(int.Parse(replicationData[1]));
                    
                    if (IsDead && PlayerIsLocal)
                        ColorDead(gameObject, GetExtraVotesRemaining());

                    break;
                default:
                    base.OnReplication(replicationData);
                    break;
            }
        }
        #endregion
    }
}
