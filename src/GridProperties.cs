using UnityEngine;

public class GridProperties : MonoBehaviour {

    public int xIndex ;
    public int zIndex ;

    // Use this for initialization
    void Start () {		
	}
	
	// Update is called once per frame
	void Update () {		
	}

    /// <summary>
    /// Set once when the cell is created; links the cell to its cityMap indices.
    /// </summary>
    public void setIndex(int x, int z){
        xIndex = x;
        zIndex = z;
    }
}
