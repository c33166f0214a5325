/*
 * Survives scene loads and, in each scene except build index 3, spawns a canvas whose first child
 * Button loads the next build index, wrapping from 3 back to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneSwitcherTest : MonoBehaviour
{
    int currentScene = 0;
    int lastScene = 3; //0-1-2-3
    [SerializeField] GameObject Canvas;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // Subscribed once on this persistent object, while the call below covers the scene that is
        // already loaded.
        SceneManager.sceneLoaded += OnSceneLoaded;

        CanvasSpawn();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        CanvasSpawn();
    }

    void CanvasSpawn()
    {
        if (SceneManager.GetActiveScene().buildIndex == lastScene) return;

        GameObject canvas = Instantiate(Canvas);
        var button = canvas.GetComponentInChildren<Button>();

        button.onClick.AddListener(NextScene);
    }

    public void NextScene()
    {
        currentScene++;
        if (currentScene > lastScene) currentScene = 0;

        SceneManager.LoadScene(currentScene);
    }
}
