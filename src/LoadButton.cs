/*
 * Loads the map named in the input field: it imports the file's map, block IDs and funds, stores
 * the IDs and funds on LevelProperties, then rebuilds the grid at the map's size and spawns its
 * blocks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadButton : MonoBehaviour {

    public GameObject mapNameInput;
    public GameObject gridContainer;

	void Start () {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
	}
	
    void TaskOnClick()
    {
		string filename = mapNameInput.GetComponent<InputField>().text;
		CityMap cityMap;
        List<int> pilonIDs;
        int funds;
        MapFileManager.importXml(filename, out cityMap, out pilonIDs, out funds);
        Debug.Log("Loaded from file " + filename);
        // Replaces the offered block IDs and the funds with those stored in the file.
        GameObject.Find("LevelController").GetComponent<LevelProperties>().availableBlockIDs = pilonIDs;
        GameObject.Find("LevelController").GetComponent<LevelProperties>().funds = funds;

        Vector2 mapSize = new Vector2(cityMap.map.Length, cityMap.map[0].Length);
		// ReshapeGrid resets the map and the cells first; ConstructMap then puts the loaded map in
		// place and spawns its blocks into the new cells.
		gridContainer.GetComponent<GridContainer>().ReshapeGrid(mapSize);
        gridContainer.GetComponent<GridConstructor>().ConstructMap(cityMap);
    }
}
