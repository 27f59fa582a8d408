/*
 * Keeps a two-way map between integers and colors: a number seen for the first time gets a random
 * color, and GetNumber reads the number back from a color. The number 1 is preset to red. ToRGBHex
 * writes a color's red, green and blue channels as "#RRGGBB".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public static readonly float MaxV = 1.0f;
    public static readonly float MinV = 0.0f;

    /// <summary>
    /// colors_IC and colors_CI are always changed together, so each stored number and its color
    /// point at each other.
    /// </summary>
    public Dictionary<int, Color> colors_IC;
    public Dictionary<Color, int> colors_CI;
    public ColorManager() {
        colors_IC = new Dictionary<int, Color>();
        colors_CI = new Dictionary<Color, int>();
        colors_IC.Add(1, Color.red);
        colors_CI.Add(Color.red, 1);
    }

    public Color AddNumber(int n) {
        if (colors_IC.ContainsKey(n)) {
            return colors_IC[n];
        }
        // Float Random.Range includes both ends, so each channel lies in 0..1. If this color is
        // already a key in colors_CI, Add throws.
        Color newColor = new Color(UnityEngine.Random.Range(MinV, MaxV), UnityEngine.Random.Range(MinV, MaxV), UnityEngine.Random.Range(MinV, MaxV),1f);
        colors_IC.Add(n, newColor);
        colors_CI.Add(newColor, n);
        return newColor;
    }
    public Color AddNumberWithZeroA(int n) {
        if (colors_IC.ContainsKey(n)) {
            return colors_IC[n];
        }
        Color newColor = new Color(UnityEngine.Random.Range(MinV, MaxV), UnityEngine.Random.Range(MinV, MaxV), UnityEngine.Random.Range(MinV, MaxV), 0f);
        colors_IC.Add(n, newColor);
        colors_CI.Add(newColor, n);
        return newColor;
    }

    public int GetNumber(Color c) {
        if (!colors_CI.ContainsKey(c)) {
            // Returns 0 for a color that was never handed out. No number 0 is preset.
            return 0;
        }
        return colors_CI[c];
    }

    public static string ToRGBHex(Color c) {
        return string.Format("#{0:X2}{1:X2}{2:X2}", ToByte(c.r), ToByte(c.g), ToByte(c.b));
    }

    /// <summary>
    /// Truncates rather than rounds: 0.5 gives 127, so Color(1, 0.5, 0) becomes "#FF7F00". Clamping
    /// keeps channels that are out of range within a byte.
    /// </summary>
    private static byte ToByte(float f) {
        f = Mathf.Clamp01(f);
        return (byte)(f * 255);
    }
}
