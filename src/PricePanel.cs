/*
 * Shows an integer price as text when the scene starts and fades the panel through a write-only
 * alpha applied to its CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PricePanel : MonoBehaviour 
{
    public int Price;
    public Text PriceText;
    public float Alpha {
        set {
            if (canvasGroup == null) {
                canvasGroup = GetComponent<CanvasGroup>();
            }
            // Values are clamped into 0 to 1, so 1.5 becomes 1.
            canvasGroup.alpha = Mathf.Clamp01(value);
        }
    }
    private CanvasGroup canvasGroup;

    // Start is called before the first frame update
    void Start()
    {
        PriceText.text = Price.ToString();
    }
}
