/*
 * Loads the Main Screen scene in the background, starting one second after Start, and activates it
 * once loading is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneAsync : MonoBehaviour
{
    bool canLoad;

    private void Start()
    {
        Invoke("CanLoad", 1);
    }

    void CanLoad()
    {
        canLoad = true;
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync("Main Screen");
        // With activation held back, progress stops at 0.9, which is why the loop waits for 0.9
        // rather than 1.
        ao.allowSceneActivation = false;

        while (ao.progress < 0.9f || canLoad == false)
        {
            yield return null;
        }

        ao.allowSceneActivation = true;
    }
}
