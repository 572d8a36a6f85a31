/*
 * Pulls cars that enter this trigger toward the hole's center. Each physics step applies 200 times
 * the offset as force, so the pull grows with distance. A body is added once per entering
 * collider.
 */
using UnityEngine;
using System.Collections.Generic;

using Common.Utils;
using Cars;

namespace Maps.Elements {
  public class Hole : MonoBehaviour {
    List<Rigidbody> fallingCarsBodies = new List<Rigidbody>();

    void FixedUpdate() {
      fallingCarsBodies.RemoveAll(body => body == null);

      if (fallingCarsBodies.Count > 0) {
        foreach (var body in fallingCarsBodies) {
          var delta = transform.position - body.transform.position;
          body.AddForce(delta * 200);
        }
      }
    }

    void OnTriggerEnter(Collider collider) {
      var car = collider.GetComponentInParent<Car>();
      if (car != null) {
        car.EnteredHole();
        fallingCarsBodies.Add(car.body);
      }
    }
  }
}
