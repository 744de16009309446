using UnityEngine;

public class BlockProperties : MonoBehaviour {

    public string label;
    public int cost;
    public int width = 1;
    public int height = 1;
    public bool rotatable;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Blocks larger than one cell are forced unrotatable, rechecked every frame.
        if (width > 1 || height > 1)
        {
            rotatable = false;
        }
		
	}
}
