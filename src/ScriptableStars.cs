/*
 * Asset holding star settings edited in the inspector and created through the editor's Create
 * menu: Perlin noise layers, an animation curve, four colors, four floats and a two-element int
 * array xy.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New ScriptableStars", menuName = "valdavio/Scene/Stars", order = 0)]
public class ScriptableStars : ScriptableObject
{
    [System.Serializable]
    public struct Perlin
    {
        public float zoom;
        public float offset;
        public float amplitude;
    }

    public bool updateIt;
    public Material mat;
    public Perlin[] perlin;
    public AnimationCurve curve;
    public Color color1;
    public Color color2;
    public Color color3;
    public Color color4;
    public float one;
    public float two;
    public float three;
    public float four;
    public int[] xy = new int[2];
}
