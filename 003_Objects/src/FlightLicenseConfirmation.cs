using System.Collections.Generic;

/// <summary>What the player was given by an auto claim: the levels claimed and the rewards.</summary>
public record FlightLicenseConfirmation(long Levels, List<FlightRewardDefinition> Rewards);
