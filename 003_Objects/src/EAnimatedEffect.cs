/// <summary>
/// None is -1 so the first real effect is 0, and COUNT then equals the number of real effects.
/// </summary>
public enum EAnimatedEffect
{
	None = -1,
	Attack_Slash,
	Attack_Impact,
	Despawn_Mummy,
	Despawn_Demon,
	Poof,
	TorchSmoke,
	DEMONSUCK,
	COUNT
}
