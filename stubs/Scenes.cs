// Stand-in for the Unity engine's API: scene loading, the event system and the audio mixer.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// LoadScene takes effect at the end of the frame; the scenes are the ones registered in
    /// PlayerLoop.scenes.
    /// </summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            PlayerLoop.pendingScene = sceneName;
        }

        internal static void Loaded(string sceneName)
        {
            if (sceneLoaded != null)
                sceneLoaded(new Scene { name = sceneName }, LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Clicks reach the UI only while a scene has an active EventSystem.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
    }

    public class StandaloneInputModule : MonoBehaviour
    {
        public bool forceModuleActive;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private Dictionary<string, float> exposed = new Dictionary<string, float>();

        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string parameter in exposedParameters)
                exposed[parameter] = 0f;
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
                return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}
