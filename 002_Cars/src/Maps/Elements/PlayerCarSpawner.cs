/*
 * Places the player's car, created with the given starting damage, at this spawner's pose and
 * scale, and returns the Car found in its hierarchy.
 */
using UnityEngine;

using Common.Managers;
using Cars;

namespace Maps.Elements {
  public class PlayerCarSpawner : MonoBehaviour {

    public Car Spawn(float startingDamages) {
      var go = Manager.Get<PlayerCarsManager>().SpawnPlayerCar(startingDamages);
      go.transform.position = transform.position;
      go.transform.rotation = transform.rotation;
      go.transform.localScale = transform.localScale;
      go.transform.SetParent(transform, true);

      return go.GetComponentInChildren<Car>();
    }
  }
}
