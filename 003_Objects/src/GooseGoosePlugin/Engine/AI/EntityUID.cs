namespace GooseGoosePlugin.Engine.AI
{
	/// <summary>The unique id of an entity of the level (an interactable item, ...); an empty one names nothing.</summary>
	public readonly struct EntityUID
	{
		public readonly string Value;

		public EntityUID(string value) => Value = value ?? string.Empty;

		public bool IsValid() => !string.IsNullOrEmpty(Value);

		public override string ToString() => Value ?? string.Empty;
	}

	public static class EntityUIDExtensions
	{
		/// <summary>The id as an entity's unique id.</summary>
		public static EntityUID ToUID(this string value) => new EntityUID(value);
	}
}
