using System.Collections.Generic;

namespace GooseGoosePlugin.Engine.AI
{
	/// <summary>The shapes an effect's collision area takes.</summary>
	public enum EEffectCollisionShape
	{
		NONE,
		CIRCLE,
		POLYGON
	}

	/// <summary>A point of a collision polygon.</summary>
	public class AIEntityPolygon
	{
		public float X;
		public float Y;
	}

	public class AIEntityCollisionCircleData
	{
		public int Radius;
	}

	public class AIEntityCollisionTemplateData
	{
		public List<AIEntityPolygon> Template = new List<AIEntityPolygon>();
	}

	/// <summary>The area an effect touches: its shape, and the circle or the polygon of that shape.</summary>
	public class AIEntityCollisionData
	{
		public EEffectCollisionShape Shape;
		public AIEntityCollisionCircleData Circle = new AIEntityCollisionCircleData();
		public AIEntityCollisionTemplateData Polygon = new AIEntityCollisionTemplateData();
	}

	/// <summary>An effect as the AI events carry it: why the entity stopped, the effect shown, and the area it touches.</summary>
	public partial class AIEntityEffectData
	{
		public EAIStopReason Reason;
		public EAnimatedEffect Type;
		public AIEntityCollisionData Collision = new AIEntityCollisionData();

		public AIEntityEffectData()
		{
		}
	}
}
