using UnityEngine;

/// <summary>
/// Fires the weapon on its own whenever the camera centre ray hits something on the "Enemy" layer
/// within shootDistance units.
/// </summary>
public class AutoFireGun : MonoBehaviour
{
    [SerializeField] private Camera mainCamera;
    [Range(1, 100)] [SerializeField] private int shootDistance;

    private PersistantValues persistantValues;
    // Start is called before the first frame update
    void Start()
    {
        persistantValues = GameObject.Find("_GameManager").GetComponent<PersistantValues>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit shoot = new RaycastHit();
        bool shootNow = Physics.Raycast(mainCamera.transform.position, mainCamera.transform.forward, out shoot, shootDistance);
        // Only the first collider hit counts, so an enemy behind any other object is not fired at.
        if (shootNow && shoot.transform.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            vp_FPWeaponShooter weaponShoot = this.GetComponent<vp_FPWeaponShooter>();
            // Called every frame while aimed; the rate of fire is left to TryFire, and each shot it
            // fires counts in the round summary.
            if (weaponShoot.TryFire()) persistantValues.GetComponent<RoundSummary>().shotsFired++;
        }
    }
}
