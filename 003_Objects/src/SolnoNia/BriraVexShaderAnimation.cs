/*
 * Drives two circle parameters of UI materials from text. SetPosition and SetSize each take a
 * string of four space-separated numbers, parse it with GetFloatParams, and write the result as a
 * Vector4 to the _CircleCenter or _CircleRadius property of every listed Graphic's rendering
 * material. Bad input is logged and leaves the materials untouched.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace SolnoNia
{
	[ExecuteInEditMode]
	public class BriraVexShaderAnimation : MonoBehaviour
	{
		private const string CST_SHADER_PARAMETER_POSITION = "_CircleCenter";

		private const string CST_SHADER_PARAMETER_SIZE = "_CircleRadius";

		[SerializeField]
		private Graphic[] renderers;

		// RVA: 0xA5E4E0 Offset: 0xA5D0E0 Length: 279
		public void SetPosition(string _params)
		{
			float[] floatParams = GetFloatParams(_params);
			if (floatParams != null)
			{
				Vector4 position = new Vector4(floatParams[0], floatParams[1], floatParams[2], floatParams[3]);
				foreach (Graphic graphic in renderers)
				{
					// The vector is set once for each shader pass of the material.
					for (int j = 0; j < graphic.materialForRendering.passCount; j++)
					{
						graphic.materialForRendering.SetPass(j);
						graphic.materialForRendering.SetVector("_CircleCenter", position);
					}
				}
			}
		}

		// RVA: 0xA5E600 Offset: 0xA5D200 Length: 228
		public void SetSize(string _params)
		{
			float[] floatParams = GetFloatParams(_params);
			if (floatParams != null)
			{
				Vector4 size = new Vector4(floatParams[0], floatParams[1], floatParams[2], floatParams[3]);
				foreach (Graphic graphic in renderers)
				{
					for (int j = 0; j < graphic.materialForRendering.passCount; j++)
					{
						graphic.materialForRendering.SetPass(j);
						graphic.materialForRendering.SetVector("_CircleRadius", size);
					}
				}
			}
		}

		// RVA: 0xA5E3F0 Offset: 0xA5CFF0 Length: 224
		private float[] GetFloatParams(string _params)
		{
			// Splits on single spaces only: "1 2 3 4" parses, but "1  2 3 4" gives five tokens and
			// is rejected.
			string[] tokens = _params.Split(' ');
			if (tokens.Length != 4)
			{
				Debug.LogError("Failed to parse " + _params);
				return null;
			}
			float result;
			// All four tokens are checked before anything is stored, so a partly valid string
			// yields null rather than a half-filled array. The invariant culture means a dot is
			// the decimal separator, whatever the device locale.
			if (!float.TryParse(tokens[0], NumberStyles.Float, CultureInfo.InvariantCulture, out result) || !float.TryParse(tokens[1], NumberStyles.Float, CultureInfo.InvariantCulture, out result) || !float.TryParse(tokens[2], NumberStyles.Float, CultureInfo.InvariantCulture, out result) || !float.TryParse(tokens[3], NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			{
				Debug.LogError("Failed to parse " + _params);
				return null;
			}
			float[] values = new float[4];
			// The second parse fills the array; every token has already passed, so all four slots
			// are set.
			for (int i = 0; i < 4; i++)
			{
				if (float.TryParse(tokens[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				{
					values[i] = result;
				}
			}
			return values;
		}

		// RVA: 0x5398D0 Offset: 0x5384D0 Length: 7
		public BriraVexShaderAnimation()
		{
		}
	}
}
