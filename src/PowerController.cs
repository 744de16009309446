/*
 * Passes trigger events from the area collider to the PilonController on this object or a parent:
 * entering pilons become targets, entering modifiers become power mods, and leaving ones are
 * removed.
 */
using UnityEngine;

public class PowerController : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        // Tags are matched by substring, so any tag containing "Pilon" counts, and a tag holding
        // both words runs both branches.
        if (other.gameObject.tag.Contains("Pilon"))
        {
            GetComponentInParent<PilonController>()
                .AddTarget(other.gameObject.GetComponent<PilonController>());
        }

        if (other.gameObject.tag.Contains("Modifier"))
        {
            GetComponentInParent<PilonController>()
                .AddPowerMod(other.GetComponent<PowerMod>());
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Contains("Pilon"))
        {
            GetComponentInParent<PilonController>()
                .RemoveTarget(other.gameObject.GetComponent<PilonController>());
        }

        if (other.gameObject.tag.Contains("Modifier"))
        {
            GetComponentInParent<PilonController>()
                .RemovePowerMod(other.GetComponent<PowerMod>());
        }
    }
}
