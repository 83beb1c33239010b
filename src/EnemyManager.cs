/*
 * Keeps the enemies under this transform in step with the blood-spray setting, and offers group
 * actions that kill them all or make each one forget the player.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    [SerializeField] private vp_SurfaceType surface; // Reference the body surface in the inspector.
    private bool doBloodSpray; 
    /// <summary>
    /// This starts true, so a setting that is off at load clears the surfaces on the first frame,
    /// while a setting that is on changes nothing until it is toggled.
    /// </summary>
    private bool previousBloodSprayOption = true;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("_GameManager").GetComponent<PersistantValues>().ShowBloodSpray)
        {
            doBloodSpray = true;
        }
        else
        {
            doBloodSpray = false;
        }

        // Surfaces are rewritten only when the setting changes, and every child must carry a
        // vp_SurfaceIdentifier because nothing checks for it here.
        if (previousBloodSprayOption != doBloodSpray)
        {
            if (!doBloodSpray)
            {
                foreach (Transform child in this.transform)
                {
                    child.gameObject.GetComponent<vp_SurfaceIdentifier>().SurfaceType = null; // Don't do bullet hole thingies on enemy.
                }
            }
            else if (doBloodSpray)
            {
                foreach (Transform child in this.transform)
                {
                    child.gameObject.GetComponent<vp_SurfaceIdentifier>().SurfaceType = surface;
                }
            }
            previousBloodSprayOption = doBloodSpray;
        }
    }

    public void RemoveAllEnemies()
    {
        foreach (Transform child in this.transform)
        {
            // Unlike the other loops, this one skips children that have no damage handler.
            if (child.GetComponent<vp_DamageHandler>())
            {
                child.GetComponent<vp_DamageHandler>().Die();
            }
        }
    }

    public void ForgetPlayer()
    {
        foreach (Transform child in this.transform)
        {
            child.gameObject.GetComponent<EnemyAIBridge>().ForgetPlayer();
        }
    }
}
