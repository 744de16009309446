using UnityEngine;

public class DeactivateInGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Hides editor-only UI outside editing and needs a LevelController object in the scene.
        if (! GameObject.Find("LevelController").GetComponent<LevelProperties>().editingMap)
        {
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
