using System.Collections;
using UnityEngine;

/// <summary>
/// Shows and hides the panel it sits on through the CanvasGroup on the same object, so the object
/// itself stays active.
/// </summary>
public class Window : MonoBehaviour
{
    public void Open()
    {
        Show(true);
    }

    /// <summary>
    /// Opens after delay seconds.
    /// </summary>
    public void Open(float delay)
    {
        StartCoroutine(OpenAfter(delay));
    }

    public void Close()
    {
        Show(false);
    }

    IEnumerator OpenAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        Open();
    }

    void Show(bool value)
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = value ? 1 : 0;
        canvasGroup.interactable = value;
        canvasGroup.blocksRaycasts = value;
    }
}
