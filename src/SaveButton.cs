/*
 * On click, writes the grid's city map and the LevelController's level properties to an XML file
 * named from the text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveButton : MonoBehaviour
{

    public GameObject mapNameInput;
    public GameObject gridContainer;

	// Use this for initialization
	void Start () {
		Button btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
	}

    void TaskOnClick()
    {
        string mapName = mapNameInput.GetComponent<InputField>().text;
        CityMap cityMap = gridContainer.GetComponent<GridConstructor>().cityMap;
        // Find looks the object up by name, so the scene needs one called LevelController.
        LevelProperties levelProps = GameObject.Find("LevelController").GetComponent<LevelProperties>();
        MapFileManager.exportXml(mapName, cityMap, levelProps);
        	Debug.Log("Saved to file " + mapName);
    }
}
