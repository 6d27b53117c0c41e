/*
 * Stores whether the lobby roof is being entered and derives a per-second alpha rate from the
 * opaque and transparent colors.
 */
using UnityEngine;

public class LobbyRoofHandler : MonoBehaviour
{
     private Color transparent;
     private Color opaque;
     private SpriteRenderer lobbyRoof;

     private float fadeTime;

     [HideInInspector]
     public bool enteringLobbyRoof;

     /// <summary>
     /// Example: opaque alpha 1, transparent alpha 0 and fadeTime 0.5 give 2 alpha per second.
     /// </summary>
     private float alphaPerSecond => (opaque.a - transparent.a) / fadeTime;

     public void EnteringLobbyRoof(bool enterLobbyRoof)
     {
          enteringLobbyRoof = enterLobbyRoof;
     }
}
