using UnityEngine;

/// <summary>
/// Health is clamped so it never goes below 0. It is not raised again here.
/// </summary>
public class PlayerStats : MonoBehaviour {

  public float health = 100;

  public void SubtractHealth (float amount) {

    health -= amount;

    if (health <= 0) {
      health = 0;
      Debug.LogWarning("You're Dead!");
    }

  }

  // Collider Health system 

  void OnTriggerEnter ( Collider other  ) {

    // Get a reference to the projectile collider

    if (other.GetComponent<ProjectileCollider>() != null) {

      // Subtract Ten Health Points if projectile is attached to collider

      SubtractHealth (10);

    }

  }
}
