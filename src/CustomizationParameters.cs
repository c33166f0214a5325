/*
 * Holds one physics ball's material and simulation settings; the constructor fills defaults such
 * as Damping 0.7 and SolverFrequency 350, and CustomizationManager later changes Material and
 * Damping.
 */
using UnityEngine;

[System.Serializable]
public class CustomizationParameters
{
    public Material Material;

    public float StretchingStiffness;
    public float BendingStiffness;
    public float Damping;

    public float SolverFrequency;

    public float TouchObjCollider_Radius;
    public float TouchObjCollider_centerZ;

    public CustomizationParameters(Material Material)
    {
        this.Material = Material;

        StretchingStiffness = 1;
        BendingStiffness = 1;
        Damping = 0.7f;

        SolverFrequency = 350;

        TouchObjCollider_Radius = 0.5f;
        TouchObjCollider_centerZ = -0.35f;
    }
}
