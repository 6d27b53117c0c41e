/// <summary>
/// Trick-or-treat event codes stored as a byte and numbered 0 to 8 in declaration order.
/// </summary>
public enum ETrickOrTreatEvent : byte
{
	MEETING_TURN_THRALL,
	MORPH_INTO_MUMMY,
	LATCH_ONTO_VILLAGER,
	SEND_MONSTER,
	LAST_PEASANT,
	DRTURDUCKEN_SCENT,
	DRTURDUCKENS_MONSTER_SPEED_BOOST,
	DRTURDUCKENS_MONSTER_WALL_HIT,
	CAUTION
}
