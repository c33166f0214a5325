/*
 * Cycles the material's main texture offset through every pair (scrollValue[i], scrollValue[j]),
 * waiting scrollSpeed seconds between steps and repeating forever. For example, values {0, 0.5}
 * give (0,0), (0,0.5), (0.5,0), (0.5,0.5).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlasmaTexture : MonoBehaviour
{
    [SerializeField]
    private float[] scrollValue;
    [SerializeField]
    private float scrollSpeed = 0.5f;
    private MeshRenderer meshRenderer;

    void OnEnable()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        StartCoroutine(ScrollTexture());
    }

    IEnumerator ScrollTexture()
    {
        while (true)
        {
            for (int i = 0; i < scrollValue.Length; i++)
            {
                for (int j = 0; j < scrollValue.Length; j++)
                {
                    // Reading .material gives this renderer its own material copy, so the shared
                    // material is left as it is.
                    meshRenderer.material.SetTextureOffset("_MainTex", new Vector2(scrollValue[i], scrollValue[j]));
                    yield return new WaitForSeconds(scrollSpeed);
                }
            }
        }
    }
}
