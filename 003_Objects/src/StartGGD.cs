using System;

/// <summary>The game's start: what runs when the player is signed out.</summary>
public class StartGGD : Singleton<StartGGD>
{
    public Action onGGDLogout;
}
