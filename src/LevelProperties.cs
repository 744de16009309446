using System.Collections.Generic;
using UnityEngine;

public class LevelProperties : MonoBehaviour {

    public List<int> availableBlockIDs;
    public int funds = 1000;
    public bool editingMap = true;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

    public void SortBlockIDs()
    {
        // Ascending order, so the selector cycles block IDs from low to high.
        availableBlockIDs.Sort();
    }
}
