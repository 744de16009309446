using UnityEngine;
using System;

public class ObsticleScript : MonoBehaviour {

    /// <summary>
    /// Each obstacle on a line of sight subtracts this from the sender's remaining power.
    /// </summary>
    [Range(0f, 5f)]
    public float Dampening = 1f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
