/*
 * Tells any car whose collider enters this trigger to despawn, finding the car by searching up
 * from the collider.
 */
using UnityEngine;

using Common.Utils;
using Cars;

namespace Maps.Elements {
  public class Despawner : MonoBehaviour {
    void OnTriggerEnter(Collider collider) {
      var car = collider.GetComponentInParent<Car>();
      if (car != null) {
        car.Despawn();
      }
    }
  }
}
