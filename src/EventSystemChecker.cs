/*
 * Before the first scene loads, registers a handler that adds an EventSystem with a
 * StandaloneInputModule to any loaded scene that lacks one, so the UI still gets input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void InitSceneCallback()
    {
        SceneManager.sceneLoaded += SceneWasLoaded;
    }

    public static void SceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!FindObjectOfType<EventSystem>())
        {
            GameObject gameObject = new GameObject("EventSystem");
            gameObject.AddComponent<EventSystem>();
            gameObject.AddComponent<StandaloneInputModule>().forceModuleActive = true;
        }
    }
}
