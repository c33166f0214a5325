/*
 * Drives the customization window: a panel click or ChooseCustomBall picks one of three
 * BallsManager categories, highlights its panel, shows that category's slider group and pushes
 * that category's stored settings to its customization singleton. Each category keeps one settings
 * object built in Awake, and its slider handlers edit that object and re-apply it at once, so
 * settings survive category switches. The inspector arrays must be filled in the expected order,
 * because sliders, panels, textures and materials are all read by fixed index or by the category's
 * enum value.
 */
using UnityEngine;
using UnityEngine.UI;
using SupersonicWisdomSDK;

public class CustomizationManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened manager; CustomizationPanel calls
    /// through it.
    /// </summary>
    public static CustomizationManager instance;
    /// <summary>
    /// Last category picked; the parameterless ChooseCustomBall re-selects it.
    /// </summary>
    [HideInInspector] public BallsManager.Category categoryCurrent;

    [Space(7)]
    [SerializeField] private Window Window;
    [Space(7)]
    [SerializeField] private CanvasGroup BallBtnCanvasGrp;
    [Space(7)]
    [SerializeField] private CustomizationPanel[] CustomizationPanels;

    [Space(7)]
    [SerializeField] private Texture[] BallGrids;
    /// <summary>
    /// Materials chosen by PhysicsBallSliders[1]; index 0 is the starting material.
    /// </summary>
    [SerializeField] private Material[] PhysicBallMats;

    [Space(7)]
    [SerializeField] private Slider[] BallSliders;
    /// <summary>
    /// Index 0 sets tint, 1 material and 2 damping.
    /// </summary>
    [SerializeField] private Slider[] PhysicsBallSliders;
    /// <summary>
    /// Index 0 sets tint, 1 explosive force and 2 force radius.
    /// </summary>
    [SerializeField] private Slider[] SlimeSliders;

    /// <summary>
    /// Current settings per category; slider handlers change them and ChooseCustomBall re-sends
    /// them, so a category keeps its look when the player switches away and back.
    /// </summary>
    private BallCustomizationParameters BallCustomData;
    private CustomizationParameters PhysicBallCustomData;
    private VectorGridParameters VectorGridCustomData;

    private void Awake()
    {
        instance = this;

        InitializationCustomization();
    }

    public void BallBtnChangeAlpha(bool hide)
    {
        // Only alpha changes here; whether the button can still be clicked is left as it is.
        if (hide)
            BallBtnCanvasGrp.alpha = 0;
        else
            BallBtnCanvasGrp.alpha = 1;
    }

    void ChangeBallCategoryUI(int index)
    {
        // Every highlight is cleared before one is set, so exactly one panel stays chosen; the
        // index is the category's enum value, so the panel order must follow the enum.
        for (int i = 0; i < CustomizationPanels.Length; i++)
        {
            CustomizationPanels[i].IsChoosen_UI(false);
        }

        CustomizationPanels[index].IsChoosen_UI(true);
    }

    public void ChooseCustomBall()
    {
        // Re-applies the current category without closing the window.
        ChooseCustomBall(categoryCurrent, false);
    }
    public void ChooseCustomBall(BallsManager.Category category, bool close = true, bool applyCustom = true)
    {
        categoryCurrent = category;

        BallsManager.instance.ChooseBallCategory_Customization(category);
        ChangeBallCategoryUI((int)category);
        EnableSliders(category);
        // With applyCustom false the category is selected but the stored settings are not pushed.
        switch (category)
        {
            case BallsManager.Category.ball:
                if (applyCustom)
                    ApplyCustomization_Ball();
                break;
            case BallsManager.Category.physicsBall:
                if (applyCustom)
                    ApplyCustomization_PhysicsBall();
                break;
            case BallsManager.Category.slime:
                if (applyCustom)
                    ApplyCustomization_Slime();
                break;
        }

        // close defaults to true, so panel clicks close the window while the parameterless
        // overload does not.
        if (close)
            Window.Close();
    }

    void InitializationCustomization()
    {
        BallCustomData = new BallCustomizationParameters(BallGrids[0], Color.black, new Color32(250, 90, 66, 255), new Color32(250, 250, 0, 255));

        // Whole numbers from 0 to Length - 1 make the slider value a valid index; with four grids
        // it steps 0, 1, 2, 3.
        BallSliders[2].wholeNumbers = true;
        BallSliders[2].maxValue = BallGrids.Length - 1;

        // This holds the array's material itself, so later tints are written onto that array
        // entry.
        PhysicBallCustomData = new CustomizationParameters(PhysicBallMats[0]);

        PhysicsBallSliders[1].wholeNumbers = true;
        PhysicsBallSliders[1].maxValue = PhysicBallMats.Length - 1;

        // The slime starts with its own copy of the physics ball's first material, so a tint set
        // for one does not show on the other.
        VectorGridCustomData = new VectorGridParameters(new Material(PhysicBallMats[0]), 3, 0.3f);
        // Slider limits come from the VectorGridParameters constants, so the force and radius set
        // by the player stay inside them.
        SlimeSliders[1].minValue = VectorGridParameters.ExplosiveForce_min;
        SlimeSliders[1].maxValue = VectorGridParameters.ExplosiveForce_max;

        SlimeSliders[2].minValue = VectorGridParameters.ForceRadius_min;
        SlimeSliders[2].maxValue = VectorGridParameters.ForceRadius_max;
    }

    void EnableSliders(BallsManager.Category category)
    {
        // All three groups are hidden first; a category matching no case returns from the default
        // branch with none shown.
        BallSliders[0].transform.parent.gameObject.SetActive(false);
        PhysicsBallSliders[0].transform.parent.gameObject.SetActive(false);
        SlimeSliders[0].transform.parent.gameObject.SetActive(false);

        switch (category)
        {
            case BallsManager.Category.ball:
                BallSliders[0].transform.parent.gameObject.SetActive(true);
                break;
            case BallsManager.Category.physicsBall:
                PhysicsBallSliders[0].transform.parent.gameObject.SetActive(true);
                break;
            case BallsManager.Category.slime:
                SlimeSliders[0].transform.parent.gameObject.SetActive(true);
                break;
            default:
                return;
        }
    }

    void ApplyCustomization_Ball()
    {
        // With no BallCustomization instance the edit is only kept in BallCustomData and takes
        // effect at a later apply.
        if(BallCustomization.instance == null)
        {
            return;
        }

        BallCustomization.instance.ChangeBall(BallCustomData);
    }
    public void OnSlider_ChangeBallColor()
    {
        // The slider value is used as hue with saturation 0.7 and value 1; for example 0.5 gives
        // RGB (0.3, 1, 1), and the fill bar takes the same color as a preview.
        BallCustomData.BallColor = Color.HSVToRGB(BallSliders[0].value, 0.7f, 1);
        BallSliders[0].fillRect.GetComponent<Image>().color = Color.HSVToRGB(BallSliders[0].value, 0.7f, 1);

        ApplyCustomization_Ball();
    }
    public void OnSlider_ChangeBubblesColor()
    {
        BallCustomData.BubblesColor = Color.HSVToRGB(BallSliders[1].value, 0.7f, 1);
        BallSliders[1].fillRect.GetComponent<Image>().color = Color.HSVToRGB(BallSliders[1].value, 0.7f, 1);

        ApplyCustomization_Ball();
    }
    public void OnSlider_ChangeBallGrid()
    {
        // The cast truncates, but the slider is set to whole numbers, so its value is already an
        // index.
        BallCustomData.GridTex = BallGrids[(int)BallSliders[2].value];

        ApplyCustomization_Ball();
    }






    void ApplyCustomization_PhysicsBall()
    {
        if (PhysicsBallCustomization.instance == null)
        {
            return;
        }

        PhysicsBallCustomization.instance.ChangeBall(PhysicBallCustomData);

        print(2);
    }
    public void OnSlider_ChangePhysicsBallColor()
    {
        // Without a material the tint is skipped, yet the fill preview still updates and the
        // settings are still applied.
        if (PhysicBallCustomData.Material != null)
        {
            // One hue feeds three shader colors: a lighter layer at saturation 0.6, a
            // full-saturation layer, and a darker surface color at value 0.35.
            PhysicBallCustomData.Material.SetColor("_Layer0Tint", Color.HSVToRGB(PhysicsBallSliders[0].value, 0.6f, 1));
            PhysicBallCustomData.Material.SetColor("_Layer1Tint", Color.HSVToRGB(PhysicsBallSliders[0].value, 1, 1));
            PhysicBallCustomData.Material.SetColor("_SurfaceAlphaColor", Color.HSVToRGB(PhysicsBallSliders[0].value, 1, 0.35f));
        }

        PhysicsBallSliders[0].fillRect.GetComponent<Image>().color = Color.HSVToRGB(PhysicsBallSliders[0].value, 0.7f, 1);

        ApplyCustomization_PhysicsBall();
    }
    public void OnSlider_ChangePhysicsBallMaterial()
    {
        // Calling the color handler afterwards tints the newly picked material with the current
        // hue and also applies the settings.
        PhysicBallCustomData.Material = PhysicBallMats[(int)PhysicsBallSliders[1].value];

        OnSlider_ChangePhysicsBallColor();
    }
    public void OnSlider_ChangePhysicsBallDamping()
    {
        PhysicBallCustomData.Damping = PhysicsBallSliders[2].value;

        ApplyCustomization_PhysicsBall();
    }






    void ApplyCustomization_Slime()
    {
        if(VectorGridCustomization.instance == null)
        {
            return;
        }

        VectorGridCustomization.instance.ChangeGrid(VectorGridCustomData);
    }
    public void OnSlider_ChangeSlimeColor()
    {
        // VectorGridCustomData is created in Awake, so this only stops slider events that arrive
        // before it.
        if (VectorGridCustomData == null)
            return;

        if (VectorGridCustomData.Material != null)
        {
            // Same three-color scheme as the physics ball, written to the slime's own material
            // copy.
            VectorGridCustomData.Material.SetColor("_Layer0Tint", Color.HSVToRGB(SlimeSliders[0].value, 0.6f, 1));
            VectorGridCustomData.Material.SetColor("_Layer1Tint", Color.HSVToRGB(SlimeSliders[0].value, 1, 1));
            VectorGridCustomData.Material.SetColor("_SurfaceAlphaColor", Color.HSVToRGB(SlimeSliders[0].value, 1, 0.35f));
        }

        SlimeSliders[0].fillRect.GetComponent<Image>().color = Color.HSVToRGB(SlimeSliders[0].value, 0.7f, 1);

        ApplyCustomization_Slime();
    }
    public void OnSlider_ChangeSlimeForce()
    {
        if (VectorGridCustomData == null)
            return;

        VectorGridCustomData.ExplosiveForce = SlimeSliders[1].value;

        ApplyCustomization_Slime();
    }
    public void OnSlider_ChangeSlimeRadius()
    {
        if (VectorGridCustomData == null)
            return;

        VectorGridCustomData.ForceRadius = SlimeSliders[2].value;

        ApplyCustomization_Slime();
    }
}
