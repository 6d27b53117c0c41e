/*
 * Holds an AI effect kind and converts it to and from an object array of plain values. Encode
 * writes the kind as a boxed int at index 0, and Decode reads it back from index 0, so the two
 * must stay in step if more fields are added.
 */
using System;
using UnityEngine;

namespace GooseGoosePlugin.Engine.AI
{
	[Serializable]
	public partial class AIEntityEffectData
	{
		public EAIEffectType effectType;

		public AIEntityEffectData(EAIEffectType _effectType)
		{
			effectType = _effectType;
		}

		public AIEntityEffectData(byte _effectType)
		{
			effectType = (EAIEffectType)_effectType;
		}

		public static object[] Encode(AIEntityEffectData _data)
		{
			object[] returnValue = Array.Empty<object>();

			if (_data == null)
			{
				return returnValue;
			}

			switch (_data.effectType)
			{
				default:
					returnValue = new object[]
					{
						(int)_data.effectType
					};
					break;
			}

			return returnValue;
		}

		public static AIEntityEffectData Decode(object[] _data)
		{
			AIEntityEffectData returnValue = null;

			if (_data.Length == 0)
			{
				return returnValue;
			}

			// Unboxing requires element 0 to be a boxed int, as Encode produces; the enum cast
			// accepts any int, even one with no named member.
			EAIEffectType effectType = (EAIEffectType)((int)_data[0]);

			switch (effectType)
			{
				default:
					returnValue = new AIEntityEffectData(effectType);
					break;
			}

			return returnValue;
		}
	}
}
