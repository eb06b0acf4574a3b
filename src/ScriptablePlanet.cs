/*
 * Asset holding the settings PlanetFromSO reads to paint a planet: noise layers, a palette from
 * color4 for low heights to color1 for high, the threshold value with its random range, and the
 * texture size.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New ScriptablePlanet", menuName = "valdavio/Scene/Planet", order = 0)]
public class ScriptablePlanet : ScriptableObject
{
    [System.Serializable]
    public struct Perlin
    {
        public float zoom;
        public float offset;
        public float amplitude;
        public float rate;
    }

    public bool updateIt;
    public Material mat;
    public Perlin[] perlin;
    public Color color1;
    public Color color2;
    public Color color3;
    public Color color4;
    public Color turretBase;
    public Color turretTurret;
    /// <summary>
    /// Written at runtime with the picked threshold.
    /// </summary>
    [HideInInspector] public float valueUse;
    public float valueRange = 0.08f;
    public float value = 0.2f;
    [Range(0, 1f)] public float gap = 0.1f;
    public int[] xy = new int[2];
    public Color[] turretBaseColor = new Color[4];
}
