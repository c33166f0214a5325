/*
 * Animates one bubble between a hidden size and a randomized full size, fading its material
 * between two colours kept on Ball. ChangeTargetSize picks the target size and colour. The Trans
 * coroutine, started in OnEnable, lerps scale and colour toward those targets every frame. Holding
 * the mouse button over the bubble hides its mesh and collider, and BubbleEndAction reports that
 * state.
 */
using UnityEngine;
using System;
using System.Collections;

public class Bubble : MonoBehaviour
{
    [Space(7)]
    [SerializeField] Transform BubblePivot;
    [SerializeField] public MeshRenderer BubbleMesh;
    Material BubbleMaterial;
    float defaultSize;

    [SerializeField] float targetSize = 1;
    float defaultTargetSize;
    bool canChangeSize;
    Color targetColor;
    /// <summary>
    /// Start multiplies this by a random factor between 0.1 and 1, so each bubble gets a lerp rate
    /// between 0.7 and 7.
    /// </summary>
    float sizeSpeed = 7;
    float colorSpeed = 3;

    SphereCollider Collider;

    void Awake()
    {
        Collider = GetComponent<SphereCollider>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The collider starts disabled, so BubbleEndAction returns true until
        // EnableMeshRender(true) is called.
        Collider.enabled = false;
        sizeSpeed *= UnityEngine.Random.Range(0.1f, 1);
        BubblePivot.transform.localScale = Vector3.zero;
        // Read after the scale is zeroed, so defaultSize is always 0 and the shrunk target size is
        // 0.
        defaultSize = BubblePivot.transform.localScale.x;
        defaultTargetSize = targetSize;
        BubbleMaterial = BubbleMesh.material;
        BubbleMaterial.color = Ball.BallDefaultColor;
        ChangeTargetSize(false);
    }
    void OnEnable()
    {
        StartCoroutine(Trans());
    }

    private IEnumerator Trans()
    {

        // The restart in OnEnable means each re-enable starts one new loop. Its first pass runs
        // before Start has taken the material, so the loop waits for it.
        for (; ; )
        {
            if (BubblePivot && BubbleMaterial)
            {
                // With t = speed × deltaTime, each frame's Lerp covers a fixed fraction of the
                // remaining gap; at 60 fps with sizeSpeed 7, t is about 0.117.
                if (BubblePivot.transform.localScale.x != targetSize || BubbleMaterial.color != targetColor)
                {
                    if (targetColor == Ball.BubbleTargetColor)
                    {
                        // Growing: the first half of the size is covered at triple speed, and the
                        // colour starts to shift only after the bubble passes half size.
                        if (BubblePivot.transform.localScale.x / targetSize < 0.5f)
                        {
                            BubblePivot.transform.localScale = Vector3.Lerp(BubblePivot.transform.localScale, new Vector3(targetSize, targetSize, targetSize), sizeSpeed * 3 * Time.deltaTime);
                        }
                        else
                        {
                            BubblePivot.transform.localScale = Vector3.Lerp(BubblePivot.transform.localScale, new Vector3(targetSize, targetSize, targetSize), sizeSpeed * Time.deltaTime);
                        }
                        if (BubblePivot.transform.localScale.x / targetSize > 0.5f)
                        {
                            BubbleMaterial.color = Color.Lerp(BubbleMaterial.color, targetColor, colorSpeed * Time.deltaTime);
                        }
                    }
                    else
                    {
                        // Shrinking: while targetSize is 0, the ratio is +Infinity for any
                        // positive scale, so the 5× size lerp and the 15× colour lerp both run.
                        if (BubblePivot.transform.localScale.x / targetSize > 0.8f)
                        {
                            BubblePivot.transform.localScale = Vector3.Lerp(BubblePivot.transform.localScale, new Vector3(targetSize, targetSize, targetSize), sizeSpeed * 5 * Time.deltaTime);
                        }
                        else
                        {
                            BubblePivot.transform.localScale = Vector3.Lerp(BubblePivot.transform.localScale, new Vector3(targetSize, targetSize, targetSize), sizeSpeed * 0.7f * Time.deltaTime);
                        }
                        if (BubblePivot.transform.localScale.x / targetSize > 0.7f)
                        {
                            BubbleMaterial.color = Color.Lerp(BubbleMaterial.color, targetColor, colorSpeed * 15f * Time.deltaTime);
                        }
                    }
                }
            }
            yield return null;
        }
    }

    public void ChangeTargetSize(bool toMaxSize)
    {
        float ChngSize;
        if (toMaxSize)
        {
            ChngSize = defaultTargetSize;
            targetColor = Ball.BubbleTargetColor;
        }
        else
        {
            ChngSize = defaultSize;
            targetColor = Ball.BallDefaultColor;
        }

        // With defaultTargetSize 1, the full size lands between 1 and 1.25; with defaultSize 0,
        // the small size is exactly 0.
        targetSize = UnityEngine.Random.Range(ChngSize, ChngSize * 1.25f);
    }

    /// <summary>
    /// Unity calls this on every frame the pointer is over the collider, so a held press can hide
    /// the bubble only while its collider is enabled.
    /// </summary>
    void OnMouseOver()
    {
        if (Input.GetMouseButton(0))
        {
            EnableMeshRender(false);
        }
    }

    public void EnableMeshRender(bool value)
    {
        BubbleMesh.enabled = value;
        if (Collider != null)
        {
            Collider.enabled = value;
        }
    }

    public bool BubbleEndAction()
    {
        return !Collider.enabled;
    }

    public void SetMinSize()
    {
        ChangeTargetSize(false);
        // Snaps the scale straight to defaultSize instead of waiting for the shrink animation.
        BubblePivot.transform.localScale = new Vector3(defaultSize, defaultSize, defaultSize);
    }

}
