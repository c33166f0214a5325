using UnityEngine;

/// <summary>
/// A slime preset: its material and the force of a touch. The static ranges bound the slime
/// sliders.
/// </summary>
[System.Serializable]
public class VectorGridParameters
{
    public static float ExplosiveForce_min = 1;
    public static float ExplosiveForce_max = 6;
    public static float ForceRadius_min = 0.1f;
    public static float ForceRadius_max = 0.6f;

    public Material Material;
    public float ExplosiveForce;
    public float ForceRadius;

    public VectorGridParameters(Material Material, float ExplosiveForce, float ForceRadius)
    {
        this.Material = Material;
        this.ExplosiveForce = ExplosiveForce;
        this.ForceRadius = ForceRadius;
    }
}
