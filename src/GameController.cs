using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {

    public int currentLevel = 1;
    public bool loadedLevel;
    public LevelProperties levelProps;
    public GameObject gridContainer;
    public ToastText toastText;
    private static GameController current;

	// Use this for initialization
	void Awake () {

        // A controller kept from the scene before hands its level to this scene's one and goes,
        // so one controller is left and it holds this scene's objects.
        if (current != null && current != this)
        {
            currentLevel = current.currentLevel;
            Destroy(current.gameObject);
        }
        current = this;

        // Survives scene reloads, so currentLevel carries over into the next GameScene.
        DontDestroyOnLoad(gameObject);

        // Populate components if not set
        if (levelProps == null)
        {
            levelProps = GameObject.Find("LevelController").GetComponent<LevelProperties>();
        }
        if (gridContainer == null)
        {
            gridContainer = GameObject.Find("GridContainer");
        }
        if (toastText == null){
            toastText = GameObject.Find("ToastText").GetComponent<ToastText>();
        }

        // Change active panels
        if (currentLevel == 0)
            levelProps.editingMap = true;
	}

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {

        // Runs once per load: LoadLevel and NextLevel clear loadedLevel before reloading
        // GameScene.
        if (!loadedLevel)
        {
            // Level 0 is the map editor and loads no file.
            if (currentLevel == 0)
            {
                // Show message that we're in editor mode
                if(toastText != null)
                {
                    toastText.ShowText("Map editor", .8f);
                }
            }
            else
            {
                // load custom level or default map depending on current level
                ReloadLevel();
            }

            loadedLevel = true;
        }
    }

    public void ReloadLevel()
    {
        if(toastText != null)
        {
            toastText.ShowText("Level " + currentLevel, .8f);
        }

        // The level number picks the file, for example level 3 reads "level3".
        string filename = "level" + currentLevel;
        CityMap cityMap;
        List<int> pilonIDs;
        int funds;
        MapFileManager.importXml(filename, out cityMap, out pilonIDs, out funds);
        Debug.Log("Loaded from file " + filename);
        // Replaces the selectable block list and the funds with those stored in the file.
        GameObject.Find("LevelController").GetComponent<LevelProperties>().availableBlockIDs = pilonIDs;
        GameObject.Find("LevelController").GetComponent<LevelProperties>().funds = funds;
        // The selector counted the scene's list in its Start, so it takes up the file's list here.
        FindObjectOfType<BlockSelector>().ApplyChanges();

        // Grid size comes from the file: rows, then the length of the first row; an empty map
        // throws here.
        Vector2 mapSize = new Vector2(cityMap.map.Length, cityMap.map[0].Length);
        // Reshaped first, so cells exist for every map index before blocks are built.
        gridContainer.GetComponent<GridContainer>().ReshapeGrid(mapSize);
        gridContainer.GetComponent<GridConstructor>().ConstructMap(cityMap);
    }

    /// <summary>
    /// Loads the specified level
    /// </summary>
    /// <param name="level">Level.</param>
    public void LoadLevel(int level)
    {
        currentLevel = level;
        loadedLevel = false;
        // This object rests until the reload, and the new scene's controller takes the level over
        // and loads it; so the scene that goes keeps its toast and loads nothing.
        enabled = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
    }

    public void NextLevel()
    {
        // Every pilon may call the win check in the frame of the win; only the first call counts.
        if (!enabled)
            return;
        // Advances by one; the next file name follows from the new number.
        currentLevel++;
        loadedLevel = false;
        enabled = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
    }
}
