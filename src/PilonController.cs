using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class PilonController : MonoBehaviour {

    public bool Active                      = false;
    public bool isSource                    = false;
    public GameObject AOE;
    public GameObject PointLight;
    public GameObject ParticleSystem;

    private float sysMod;

    protected Light indicator { get { return PointLight.GetComponent<Light>(); } }
    protected ParticleSystem particles { get { return ParticleSystem.GetComponent<ParticleSystem>(); } }

    public LevelController levelController;

    /// <summary>
    /// Sources and targets are kept mirrored: adding a target adds this pilon to that target's
    /// sources.
    /// </summary>
    public List<PilonController> sources;
    public List<PilonController> targets;
    public List<PowerMod> powerMods;

    public float basePower = 1f;
    public float actualPower = 1f;

    //may need to be overriden for boxcollider extended class.
    protected virtual Collider range
    {
        get { return AOE.GetComponent<Collider>(); }
    }

    //may need to be overriden for boxcollider extended class.
    protected virtual Collider receiver
    {
        get {
            try
            {
                return GetComponent<Collider>();
            }
            catch (Exception)
            {
                Debug.LogError("No collider in pilon parent.");
                return null;
            }
        }
    }

    protected PowerController power
    {
        get { return AOE.GetComponent<PowerController>(); }
    }

    public virtual void SetActive(bool active) //public so sources can activate targets
    {
        if (isSource)
        {
            Active = true;
        }
        else if (actualPower > 0)
        {
            Active = active;
        }
        else
        {
            Active = false;
        }

        if (levelController != null)
        {
            levelController.CheckWinConditions();
        }
    }


    public void AddTarget(PilonController target)
    {
        // A pair is linked one way only; if the other pilon already targets this one, no reverse
        // link is made.
        if (target != null && !targets.Contains(target) && !target.targets.Contains(this))
        {
            targets.Add(target);
            if (!target.sources.Contains(this))
                target.sources.Add(this);
        }
    }

    public void RemoveTarget(PilonController target)
    {
        if (target != null && targets.Contains(target))
        {
            targets.Remove(target);
            if (target.sources.Contains(this))
                target.sources.Remove(this);
        }
    }

    public void AddPowerMod(PowerMod mod)
    {
        // Source pilons never take modifiers, so their range stays at basePower.
        if (!powerMods.Contains(mod) && !isSource)
        {
            powerMods.Add(mod);
            if (!mod.affectors.Contains(this))
                mod.affectors.Add(this);
        }
    }

    public void RemovePowerMod(PowerMod mod)
    {
        if (powerMods.Contains(mod))
        {
            powerMods.Remove(mod);
        }
    }
    
    // Use this for initialization
    void Start () {
        // Ratio of particle size to base power, so the particle size scales with range; basePower
        // of 0 divides by zero.
        sysMod = particles.main.startSize.constant / basePower;

        targets = new List<PilonController>();
        sources = new List<PilonController>();
        powerMods = new List<PowerMod>();

        // Runs before levelController is looked up, so this first call skips the win check unless
        // one was assigned.
        SetActive(false);
        
        if (levelController == null)
        {
            levelController = GameObject.Find("LevelController")
                                        .GetComponent<LevelController>();
        }
	}

    private void LateUpdate()
    {
        indicator.enabled = Active;

        if (Active)
        {
            if (!particles.isPlaying)
            {
                particles.Play();
            }
        }
        else
        {
            particles.Stop();
        }

        if (!Active)
        {
            //refresh missed trigger events. (seems to fix most issues)
            receiver.enabled = false;
            receiver.enabled = true;
        }
    }

    //When pilon is destroyed, make sure its not left around.
    void OnDestroy()
    {
        // Copies are iterated because RemoveTarget changes these lists during the loop.
        foreach (PilonController source in new List<PilonController>(sources))
        {
            source.RemoveTarget(this);
        }

        foreach (PilonController target in new List<PilonController>(targets))
        {
            this.RemoveTarget(target);
        }
    }



    //may need overriding for boxcollider
    protected void SetColliderSize(float size)
    {
        if (range is BoxCollider)
        {
            // A box range stretches along local x to twice the power, e.g. power 1.5 gives width
            // 3.
            AOE.transform.localScale = new Vector3(size * 2, 1, 1);
        }
        else if (range is SphereCollider)
        {
            (range as SphereCollider).radius = size;
            var main = particles.main;
            main.startSize = sysMod * size;
        }

    }

    //Test to make sure pilon can get power.
    public bool HasSource(List<PilonController> visited = null)
    {
        // Stops at any pilon marked as a source; a source that also lists this pilon as a source
        // is skipped to avoid a two-pilon loop, and each pilon is asked once, so a ring of any
        // length without a source ends with false.
        if (isSource) { return true; }
        visited = visited ?? new List<PilonController>();
        visited.Add(this);
        foreach (PilonController source in sources)
        {
            if (!source.sources.Contains(this) && !visited.Contains(source) && source.HasSource(visited))
            {
                return true;
            }
        }
        return false;
    }

    void FixedUpdate()
    {
        //if no sources found, shut it off.
        if (sources.Count == 0 || !(HasSource()))
        {
            SetActive(false);
        }

        // Null entries are skipped because a destroyed modifier may stay in the list.
        float extraPower = 0;
        foreach (PowerMod mod in powerMods)
        {
            if (mod != null)
            {
                extraPower += mod.Modifier;
            }
        }

        // Example: base 1 with modifiers 0.5 and 1 gives 2.5, which also sets the collider size.
        actualPower = basePower + extraPower;

        SetColliderSize(actualPower);

        foreach (PilonController target in targets)
        {

            if (Active)
            {
                float remainingPower = actualPower;
                Stack<GameObject> obstacles = ObstaclesBetween(target.gameObject);
                foreach (GameObject obj in obstacles)
                {
                    ObsticleScript obstacle = obj.GetComponent<ObsticleScript>();
                    // Power is reduced by each obstacle; once below zero the rest are ignored and
                    // the blocking object gets a Light, once.
                    remainingPower -= obstacle.Dampening;
                    if (remainingPower < 0)
                    {
                        if (obj.GetComponent<Light>() == null)
                            obj.AddComponent<Light>();
                        break;
                    }
                }
                // A target needs power strictly above zero; exactly zero left over switches it
                // off.
                if (remainingPower > 0)
                {
                    target.SetActive(true);
                }
                else
                {
                    target.SetActive(false);
                }
            }
            else
            {
                target.SetActive(false);
            }
        }
    }

    //Raycast test to see if anything is blocking the signal.
    Stack<GameObject> ObstaclesBetween(GameObject target)
    {
        Stack<GameObject> objList = new Stack<GameObject>();
        Vector3 direction = target.transform.position - transform.position;
        Ray ray = new Ray(transform.position, direction);
        // Only colliders on the Obstacles layer are counted, up to the distance to the target's
        // position.
        int layerMask = 1 << LayerMask.NameToLayer("Obstacles");
        RaycastHit[] hits = Physics.RaycastAll(ray, direction.magnitude, layerMask);
        foreach (RaycastHit hit in hits)
        {
            GameObject obj = hit.transform.gameObject;

            // RaycastAll returns hits in no set order, so the stack does not give nearest-first.
            objList.Push(obj);
        }
        return objList;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
