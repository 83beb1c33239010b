// Stand-in for UFPS, the first-person weapons: health, a hitscan weapon with ammo, pickups that give
// ammo, the surface types of bullet hits, and the touch controllers.
using UnityEngine;

public class vp_DamageHandler : MonoBehaviour
{
	public float MaxHealth = 1;
	public float CurrentHealth = 1;

	public void Damage(float damage) { CurrentHealth -= damage; }

	public void Die() { gameObject.SetActive(false); }
}

public class vp_FPWeaponShooter : MonoBehaviour
{
	public float ProjectileFiringRate = 0.1f;
	public float ProjectileDamage = 1;
	public float Range = 100;
	public int AmmoCount;
	float nextFireTime;

	/// <summary>Fires at most once a firing interval while there is ammo: the ray from this transform
	/// damages the first damage handler it hits. Returns whether it fired.</summary>
	public bool TryFire()
	{
		if (Time.time < nextFireTime || AmmoCount <= 0)
		{
			return false;
		}
		nextFireTime = Time.time + ProjectileFiringRate;
		AmmoCount--;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, Range) && hit.collider.GetComponent<vp_DamageHandler>())
		{
			hit.collider.GetComponent<vp_DamageHandler>().Damage(ProjectileDamage);
		}
		return true;
	}
}

public class vp_ItemPickup : MonoBehaviour
{
	public int Ammo;

	/// <summary>Gives the ammo to the weapon under the collider.</summary>
	public void TryGiveTo(Collider col)
	{
		vp_FPWeaponShooter weapon = col.GetComponentInChildren<vp_FPWeaponShooter>();
		if (weapon)
		{
			weapon.AmmoCount += Ammo;
		}
	}
}

public class vp_SurfaceType { }

public class vp_SurfaceIdentifier : MonoBehaviour
{
	public vp_SurfaceType SurfaceType;
}

/// <summary>Touch input is not read here, so there is nothing to reset.</summary>
public class vp_UITouchController : MonoBehaviour
{
	public void ResetController() { }
}

public class vp_UITouchControllerLook : vp_UITouchController { }
