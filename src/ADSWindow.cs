/*
 * Keeps a static reference to the most recently awakened instance and opens its serialized Window
 * on request; both the yes and no buttons only close it.
 */
using UnityEngine;

public class ADSWindow : MonoBehaviour
{
    public static ADSWindow instance;
    [SerializeField]
    private Window window;

    void Awake()
    {
        instance = this;
    }

    public void ShowADSWindow()
    {
        window.Open();
    }

    public void OnClick_Yes()
    {
        window.Close();
    }

    public void OnClick_No()
    {
        window.Close();
    }

}
