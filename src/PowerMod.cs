using System.Collections.Generic;
using UnityEngine;

public class PowerMod : MonoBehaviour {

    [Range(-10f, 10f)]
    public float Modifier;
    public List<PilonController> affectors;
	// Use this for initialization
	void Start () {
        affectors = new List<PilonController>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Each pilon this modifier affects is told to drop it before it goes.
    /// </summary>
    void OnDestroy()
    {
        foreach(PilonController p in affectors)
        {
            p.RemovePowerMod(this);
        }
    }
}
