/*
 * Tracks what is inside this goal's trigger and reports the goal as connected when a tracked
 * object whose tag contains "Pilon" has an active PilonController on it or a parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoalController : MonoBehaviour {

    private List<GameObject> currentCollisions = new List<GameObject>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public bool IsConnected()
    {
        // Looping over a copy lets entries for destroyed objects, which raise no exit event, be
        // removed during the loop.
        foreach(GameObject g in currentCollisions.ToArray())
        {
            if(g == null)
            {
                currentCollisions.Remove(g);
                continue;
            }

            if (g.tag.Contains("Pilon") && g.GetComponentInParent<PilonController>().Active)
            {
                return true;
            }
        }
        return false;
    }

    void OnTriggerEnter(Collider other)
    {
        currentCollisions.Add(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        currentCollisions.Remove(other.gameObject);
    }
}
