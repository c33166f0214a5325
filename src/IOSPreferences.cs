/*
 * On iPhone players only, Awake deactivates every DisableGameObjects entry and then activates
 * every EnableGameObjects entry, so an object in both lists ends active.
 */
using UnityEngine;

public class IOSPreferences : MonoBehaviour
{
    [SerializeField] GameObject[] DisableGameObjects;
    [SerializeField] GameObject[] EnableGameObjects;

    private void Awake()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            Preferences();
    }

    void Preferences()
    {
        foreach (var go in DisableGameObjects)
            go.SetActive(false);

        foreach (var go in EnableGameObjects)
            go.SetActive(true);
    }
}
