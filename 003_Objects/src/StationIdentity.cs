/// <summary>The stations a supply panel stands at (the index of each station's trigger in the panel).</summary>
public enum StationIdentity
{
    Sharks,
    Manta,
    Sharks_Crew,
    Manta_Crew,
    Nonary_R2,
    Nonary_Crew
}
