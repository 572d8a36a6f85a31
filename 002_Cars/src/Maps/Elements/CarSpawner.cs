/*
 * Spawns AI-driven traffic cars at this transform while the main camera is near, and removes
 * damaged cars that are no longer visible. Each physics step, FixedUpdate checks camera distance
 * and the spawn timer and then culls the tracked list. Spawn creates and configures one car. The
 * first spawn waits one random delay after Start.
 */
using UnityEngine;
using System.Collections.Generic;

using Common.Managers;
using Cars;
using Cars.Skeletons;
using Maps;
using Common.Utils;

namespace Maps.Elements {
  public class CarSpawner : MonoBehaviour {
    const float DISTANCE_TO_ENABLE_SPAWN = 250;
    const float MIN_DAMAGES_TO_DESTROY_IF_NOT_VISIBLE = 0.05f;

    public List<Car> carsToSpawn = new List<Car>();
    public bool startStopped = false;
    public Common.Utils.MinMax velocityMinMax = new Common.Utils.MinMax { min = 10, max = 12 };
    public Common.Utils.MinMax delayMinMax = new Common.Utils.MinMax { min = 10, max = 12 };
    public AnimationCurve steeringCurve = AnimationCurve.Linear(0, 0, 5, 0);
    /// <summary>
    /// Caps the total number ever spawned, not the number alive.
    /// </summary>
    public int maxSpawns = int.MaxValue;
    public float brakesPower = 0.5f;
    public float startingDamages = 0;
    public Skeleton skeletonToSpawn;

    bool spawningEnabled;
    IEnumerator<Car> carsToSpawnEnumerator;
    List<Car> spawnedCars;
    float nextSpawnTime;
    int spawnedCount;

    void Start() {
      carsToSpawnEnumerator = Enumerators.RandomButNotPrevious(carsToSpawn);
      spawnedCars = new List<Car>();

      PlanNextSpawnTime();
    }

    void FixedUpdate() {
      float distance = Vector3.Distance(transform.position, Camera.main.transform.position);
      spawningEnabled = distance < DISTANCE_TO_ENABLE_SPAWN;

      // The timer keeps running while the camera is far away, so on the first step back in range a
      // car appears at once if its delay has passed.
      if (spawningEnabled && spawnedCount < maxSpawns && Time.time > nextSpawnTime) {
        Spawn();
        PlanNextSpawnTime();
      }

      if (spawnedCars.Count > 0) {
        DisposeAppropriateCars();
      }
    }

    void Spawn() {
      carsToSpawnEnumerator.MoveNext();
      var toSpawn = carsToSpawnEnumerator.Current;
      var go = Object.Instantiate(toSpawn.gameObject);
      go.transform.position = transform.position;
      go.transform.rotation = transform.rotation;
      // Multiplies the prefab's scale by the spawner's world scale, so a spawner scaled by 2
      // doubles its cars.
      go.transform.localScale = new Vector3(go.transform.localScale.x * transform.lossyScale.x, go.transform.localScale.y * transform.lossyScale.y, go.transform.localScale.z * transform.lossyScale.z);
      go.transform.SetParent(transform, true);

      var car = go.GetComponent<Car>();
      car.carConfig.startingDamages = startingDamages;
      var ai = car.GetComponent<CarSimpleAIInput>();
      ai.desiredVelocity = velocityMinMax.GetRandom();
      ai.steeringCurve = steeringCurve;
      ai.brakesPower = brakesPower;
      // The car starts at its randomly chosen desired speed along the spawner's forward axis, or
      // at rest when startStopped is set.
      car.body.velocity = car.transform.forward * (startStopped ? 0 : ai.desiredVelocity);

      spawnedCars.Add(car);
      spawnedCount++;
    }

    void PlanNextSpawnTime() {
      nextSpawnTime = Time.time + delayMinMax.GetRandom();
    }

    void DisposeAppropriateCars() {
      // i advances only when nothing is removed, because RemoveAt shifts the next car into slot i.
      // Destroyed cars compare equal to null and are dropped.
      for (int i = 0; i < spawnedCars.Count;) {
        if (spawnedCars[i] == null)
          spawnedCars.RemoveAt(i);
        else if (ShouldBeDisposed(spawnedCars[i])) {
          GameObject.Destroy(spawnedCars[i].gameObject);
          spawnedCars.RemoveAt(i);
        } else {
          i++;
        }
      }
    }

    bool ShouldBeDisposed(Car car) {
      // Example: startingDamages 0.2 gives a threshold of 0.25, which the car must exceed while
      // its main renderer is invisible.
      var minDamagesToDisposeIfNotVisible = startingDamages + MIN_DAMAGES_TO_DESTROY_IF_NOT_VISIBLE;
      return car.damages.wholeCarPercentageDamages > minDamagesToDisposeIfNotVisible && !car.mainRenderer.isVisible;
    }
  }
}
