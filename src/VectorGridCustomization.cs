/*
 * Applies one of a set of serialized skin presets: the preset's material goes onto this object's
 * MeshRenderer and its force and radius become readable properties. Awake fetches the renderer, so
 * it must run before any ChangeGrid call. The index overloads clamp the stored index and then hand
 * the chosen preset to the preset overload.
 */
using UnityEngine;

/// <summary>
/// Applies a skin (material, touch force and radius) to the slime. Last instance to wake becomes
/// the static instance.
/// </summary>
public class VectorGridCustomization : MonoBehaviour
{
    public static VectorGridCustomization instance;

    private MeshRenderer meshRenderer;

    [Space(7)]
    [SerializeField]
    private VectorGridParameters[] VectorGridParameters;
    [SerializeField]
    private int parameters;

    public float ExplosiveForce { get; private set; }
    public float ForceRadius { get; private set; }

    private void Awake()
    {
        instance = this;

        meshRenderer = GetComponent<MeshRenderer>();
    }

    public void ChangeGrid()
    {
        // For example, index 9 with three presets is clamped to 2, and that clamped value is
        // written back to the field.
        parameters = Mathf.Clamp(parameters, 0, VectorGridParameters.Length - 1);

        ChangeGrid(VectorGridParameters[parameters]);
    }

    public void ChangeGrid(int index)
    {
        parameters = index;
        ChangeGrid();
    }

    public void ChangeGrid(VectorGridParameters VectorGridParameters)
    {
        meshRenderer.material = VectorGridParameters.Material;
        ExplosiveForce = VectorGridParameters.ExplosiveForce;
        ForceRadius = VectorGridParameters.ForceRadius;
    }
}
