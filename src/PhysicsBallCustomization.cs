/*
 * Applies a look and cloth-physics preset to the ball: material, cloth stretching and bending
 * stiffness, damping and solver frequency, plus the touch collider's radius and center z. Awake
 * stores the instance for other scripts and applies the preset selected by parameters. The
 * overloads either pick a preset by index from the inspector array or take one directly. In each
 * case the cloth is disabled before the changes and re-enabled after the last one.
 */
using UnityEngine;

public class PhysicsBallCustomization : MonoBehaviour
{
    public static PhysicsBallCustomization instance;

    private SkinnedMeshRenderer skinnedMeshRenderer;
    private Cloth cloth;

    [SerializeField]
    private CapsuleCollider touchObjCollider;

    [Space(7)]
    [SerializeField]
    private CustomizationParameters[] CustomizationParameters;
    [SerializeField]
    private int parameters;

    private void Awake()
    {
        instance = this;

        skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        cloth = GetComponent<Cloth>();
        ChangeBall();
    }

    public void ChangeBall()
    {
        cloth.enabled = false;

        // Clamps an out-of-range index: with 5 presets, 9 becomes 4 and -1 becomes 0. The array
        // needs at least one entry.
        parameters = Mathf.Clamp(parameters, 0, CustomizationParameters.Length - 1);

        skinnedMeshRenderer.material = CustomizationParameters[parameters].Material;
        cloth.stretchingStiffness = CustomizationParameters[parameters].StretchingStiffness;
        cloth.bendingStiffness = CustomizationParameters[parameters].BendingStiffness;
        cloth.damping = CustomizationParameters[parameters].Damping;
        cloth.clothSolverFrequency = CustomizationParameters[parameters].SolverFrequency;

        touchObjCollider.radius = CustomizationParameters[parameters].TouchObjCollider_Radius;
        touchObjCollider.center = new Vector3(touchObjCollider.center.x, touchObjCollider.center.y, CustomizationParameters[parameters].TouchObjCollider_centerZ);

        cloth.enabled = true;
    }

    public void ChangeBall(int index)
    {
        // The raw index is stored first and clamped inside ChangeBall, so parameters ends up
        // holding the clamped value.
        parameters = index;
        ChangeBall();
    }

    /// <summary>
    /// Leaves parameters unchanged, so a later ChangeBall() call goes back to the indexed preset.
    /// </summary>
    public void ChangeBall(CustomizationParameters CustomizationParameters)
    {
        cloth.enabled = false;
 
        skinnedMeshRenderer.material = CustomizationParameters.Material;

        cloth.stretchingStiffness = CustomizationParameters.StretchingStiffness;
        cloth.bendingStiffness = CustomizationParameters.BendingStiffness;
        cloth.damping = CustomizationParameters.Damping;
        cloth.clothSolverFrequency = CustomizationParameters.SolverFrequency;

        touchObjCollider.radius = CustomizationParameters.TouchObjCollider_Radius;
        touchObjCollider.center = new Vector3(touchObjCollider.center.x, touchObjCollider.center.y, CustomizationParameters.TouchObjCollider_centerZ);

        cloth.enabled = true;
    }
}
