/*
 * Applies a skin, meaning ball colour, grid texture, grid colour and bubble colour, to the meshes
 * and to Ball's static colours. A coroutine keeps the grid colour pulsing between two colours.
 * ChangeBall by index uses the serialized presets, and the overload applies a given object
 * directly. Both reset the current and target colours that the coroutine keeps lerping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BallCustomizationParameters
{
    public Texture GridTex;
    public Color GridColor_start;
    public Color GridColor_finish;
    public Color BallColor;
    public Color BubblesColor;

    /// <summary>
    /// Start and finish get the same grid colour, so a skin built this way has a steady grid.
    /// </summary>
    public BallCustomizationParameters(Texture GridTex, Color GridColor, Color BallColor, Color BubblesColor)
    {
        this.GridTex = GridTex;
        GridColor_start = GridColor;
		GridColor_finish = GridColor;
        this.BallColor = BallColor;
        this.BubblesColor = BubblesColor;
    }
}

public class BallCustomization : MonoBehaviour
{
    public static BallCustomization instance;

    [SerializeField]
    MeshRenderer BallMesh, GridMesh;

    [Space(7)]
    [SerializeField]
    BallCustomizationParameters[] BallCustomizationParameters;

    [SerializeField]
    int parameters;


    Color current, target;

    void Awake(){
        instance = this;
    }

    void OnEnable()
    {
        StartCoroutine(GridChangeColor());
    }

    public void ChangeBall()
    {
        // An out-of-range index picks the nearest end. With 5 presets, 7 becomes 4 and −2 becomes
        // 0.
        parameters = Mathf.Clamp(parameters, 0, BallCustomizationParameters.Length-1);

        BallMesh.material.color = BallCustomizationParameters[parameters].BallColor;
        GridMesh.material.color = BallCustomizationParameters[parameters].GridColor_start;
        GridMesh.material.mainTexture = BallCustomizationParameters[parameters].GridTex;
        Ball.BallDefaultColor = BallCustomizationParameters[parameters].BallColor;
        Ball.BubbleTargetColor = BallCustomizationParameters[parameters].BubblesColor;

        // The statics are set even without a Ball. A Ball that runs Awake afterwards replaces them
        // with its material colour and red.
        if(Ball.instance != null){
            Ball.instance.BubblesChangeDefaultColor();
        }

        current = BallCustomizationParameters[parameters].GridColor_start;
        target = BallCustomizationParameters[parameters].GridColor_finish;
    }

    public void ChangeBall(int index)
    {
        parameters = index;
        ChangeBall();
    }

    public void ChangeBall(BallCustomizationParameters BallCustomizationParameters){
        BallMesh.material.color = BallCustomizationParameters.BallColor;
        GridMesh.material.color = BallCustomizationParameters.GridColor_start;
        GridMesh.material.mainTexture = BallCustomizationParameters.GridTex;
        Ball.BallDefaultColor = BallCustomizationParameters.BallColor;
        Ball.BubbleTargetColor = BallCustomizationParameters.BubblesColor;

        if(Ball.instance != null){
            Ball.instance.BubblesChangeDefaultColor();
        }

        current = BallCustomizationParameters.GridColor_start;
        target = BallCustomizationParameters.GridColor_finish;
    }

    /// <summary>
    /// Flip checks compare against the preset at parameters, so colours applied through the object
    /// overload reverse direction only where they equal that preset's colours.
    /// </summary>
    IEnumerator GridChangeColor(){
        current = BallCustomizationParameters[parameters].GridColor_start;
        target = BallCustomizationParameters[parameters].GridColor_finish;
        float speed = 8f;

        while(true){
            current = Color.Lerp(current, target, speed *  Time.deltaTime);

			// Reversal waits until current equals target. Color's == compares approximately, and
			// at 60 fps each frame closes about 0.13 of the gap (8/60), so equality comes after a
			// finite number of frames.
			if(current == target && target == BallCustomizationParameters[parameters].GridColor_start){
                target = BallCustomizationParameters[parameters].GridColor_finish;
            }else if(current == target && target == BallCustomizationParameters[parameters].GridColor_finish){
				target = BallCustomizationParameters[parameters].GridColor_start;
            }
            GridMesh.material.color = current;
			yield return null;
        }
    }
}
