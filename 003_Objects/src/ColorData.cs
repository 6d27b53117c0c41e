/*
 * A plain serializable RGBA struct that converts to and from Unity's Color. It flattens to four
 * boxed floats and offers named presets. Because it is a struct, a failed Decode returns a value
 * rather than null.
 */
using System;
using UnityEngine;

[Serializable]
public struct ColorData
{
    public float r;
    public float g;
    public float b;
    public float a;

    public ColorData(Color _c)
    {
        r = _c.r;
        g = _c.g;
        b = _c.b;
        a = _c.a;
    }

    public Color GetColor()
    {
        return new Color(r, g, b, a);
    }

    public ColorData(float _r, float _g, float _b, float _a)
    {
        r = _r;
        g = _g;
        b = _b;
        a = _a;
    }

    public static object[] Encode(ColorData _data)
    {
        object[] objArray = null;

        float r = _data.r;
        float g = _data.g;
        float b = _data.b;
        float a = _data.a;

        objArray = new object[] { r, g, b, a };

        return objArray;
    }

    public static ColorData Decode(object[] _data)
    {
        if (_data.Length < 4)
        {
            // Short arrays give default(ColorData): all four channels are 0, which is transparent
            // black.
            return default(ColorData);
        }

        // Each slot must be a boxed float. A boxed double or int throws InvalidCastException when
        // unboxed.
        ColorData RGBData = new ColorData((float)_data[0], (float)_data[1], (float)_data[2], (float)_data[3]);

        return RGBData;
    }

    /// <summary>
    /// The built-in presets copy Unity's Color constants; for example, Red() is (1, 0, 0, 1).
    /// </summary>
    public static ColorData Red()
    {
        return new ColorData(Color.red);
    }
    public static ColorData Green()
    {
        return new ColorData(Color.green);
    }
    public static ColorData Blue()
    {
        return new ColorData(Color.blue);
    }
    public static ColorData Cyan()
    {
        return new ColorData(Color.cyan);
    }
    public static ColorData Magenta()
    {
        return new ColorData(Color.magenta);
    }
    public static ColorData Yellow()
    {
        return new ColorData(Color.yellow);
    }
    public static ColorData Black()
    {
        return new ColorData(Color.black);
    }
    public static ColorData White()
    {
        return new ColorData(Color.white);
    }
    /// <summary>
    /// The custom presets use the three-argument Color constructor, so their alpha is 1.
    /// </summary>
    public static ColorData Orange()
    {
        return new ColorData(new Color(1f, 0.65f, 0.46f));
    }
    public static ColorData Pink()
    {
        return new ColorData(new Color(0.96f, 0.42f, 1f));
    }
    public static ColorData Purple()
    {
        return new ColorData(new Color(0.79f, 0.4f, 1f));
    }
    public static ColorData Brown()
    {
        return new ColorData(new Color(0.6f, 0.4f, 0.2f));
    }
    public static ColorData Gray()
    {
        return new ColorData(new Color(0.5f, 0.5f, 0.5f));
    }
}
