/*
 * Opens the road block while non-player colliders are inside the trigger by counting enters and
 * exits. Example: two cars in makes the count 2, one leaving makes it 1, and the block stays
 * opened until the count reaches 0.
 */
using UnityEngine;

using Common.Utils;
using Cars;

namespace Maps.Elements {
  public class RoadBlockArea : MonoBehaviour {
    public Animator animator;

    int collidersInside;

    void OnTriggerEnter(Collider collider) {
      if (collider.gameObject.layer == LayerMask.NameToLayer("Player Car"))
        return;
      
      collidersInside++;
      UpdateAnimation();
    }

    void OnTriggerExit(Collider collider) {
      if (collider.gameObject.layer == LayerMask.NameToLayer("Player Car"))
        return;
      
      collidersInside--;
      UpdateAnimation();
    }

    void UpdateAnimation() {
      animator.SetBool("opened", collidersInside > 0);
    }
  }
}
