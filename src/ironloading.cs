/*
 * Constant.showLoading creates this overlay. Its init waits 1.5 seconds, loads the scene by build
 * index and destroys the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class ironloading : MonoBehaviour
{
    private int sceneIndex;
    void Start()
    {
        Constant.instance.openInsertOP(4);
    }
    public void init(int scene) {
        sceneIndex = scene;
        StartCoroutine("DelayToInvokeDo");
    }
    IEnumerator DelayToInvokeDo()
    {
        yield return new WaitForSeconds(1.5f);

        // The calls after Destroy still run, because destruction is deferred to the end of the
        // frame. openInsertOP ignores them unless the channel is OPPO.
        SceneManager.LoadScene(sceneIndex);
        Destroy(gameObject);
        Constant.instance.openInsertOP(1);
        Constant.instance.openInsertOP(0);


    }
}
