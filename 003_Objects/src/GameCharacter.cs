/// <summary>
/// The characters a player can choose to play as, by their profile names.
/// </summary>
public enum GameCharacter
{
	DuckOvadya,
	TaxMan,
	ChilyBanana,
	Cockatiel
}
