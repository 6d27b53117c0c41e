/*
 * Values count up from NONE at 0 in declaration order, so inserting or reordering kinds changes
 * what each byte means; NewLullaby_easy is 28.
 */
namespace GooseGoosePlugin.Engine.AI
{
	/// <summary>
	/// The kinds of AI entity; sent over the network as a byte.
	/// </summary>
	public enum EAIEntityType : byte
	{
		/// <summary>
		/// 0, which is also the value of an unset field.
		/// </summary>
		NONE,
		DUMMY,
		GRUMPY,
		Cow,
		Crusher,
		MajorDick,
		GooseyNeutral,
		GhostNeutral,
		GhostJackOLantern,
		HunterNeutral,
		HunterStun,
		ClassicHunterMajorDick,
		ClassicHunterJackOLantern,
		HunterCompetitionNormal,
		HunterCompetitionMajorDick,
		HunterCompetitionJackOLantern,
		NewHunterCompetitionNormal,
		NewHunterCompetitionMajorDick,
		NewHunterCompetitionJackOLantern,
		FlyingCarpetNormal,
		FlyingCarpetMajorDick,
		FlyingCarpetJackOLantern,
		NewFlyingCarpetCompetition,
		NewFlyingCarpetMajorDick,
		NewFlyingCarpetJackOLantern,
		PetMajorDick,
		PetJackOLantern,
		NewHallucination,
		NewLullaby_easy
	}
}
