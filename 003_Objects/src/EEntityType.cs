/// <summary>
/// Byte-backed entity kinds: Player 0, AI 1, Monster 2.
/// </summary>
public enum EEntityType : byte
{
	Player,
	AI,
	Monster
}
