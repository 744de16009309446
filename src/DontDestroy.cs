/*
 * Keeps this object alive when a new scene is loaded.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
