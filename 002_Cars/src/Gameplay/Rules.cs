/*
 * Applies a level's win, lose, timer and star rules to the player's car and pushes the results to
 * a GameplayStateConnector. The constructor and Restart both reset the timer and initialize the
 * connector. After that, each call to UpdateAndApplyRulesToGameplayConnector advances the
 * countdown, updates stars and navigation, and refreshes the HUD. Stars are tracked by two
 * counters that both the clock and damage drive down, and any restart caps the result at one star.
 */
using UnityEngine;

using Common.Managers;
using Common.Utils;
using Maps;
using Maps.Elements;
using Cars;
using States;

namespace Gameplay {
  public class Rules {
    /// <summary>
    /// CheckLose tests damage before time, so a car wrecked at the moment time runs out gets
    /// WAIT_AND_FAIL rather than INSTANT.
    /// </summary>
    public enum LoseType { NONE, WAIT_AND_FAIL, INSTANT };

    /// <summary>
    /// Minimum seconds between two damage hits that each strip a star; damage that rises inside
    /// this window costs no star.
    /// </summary>
    const float DAMAGE_COOLDOWN = 1;

    LevelConfig levelConfig;
    Car playerCar;
    float lastTime;

    GameplayStateConnector connector;
    Navigation navigation;

    /// <summary>
    /// Bump counters for the three- and two-star icons. Each time-driven bump decrements one, -1
    /// means the star is lost but its destroyed icon is not spawned yet, and -2 means it is gone.
    /// Starting at 5 gives six bumps.
    /// </summary>
    int star3BumpsLeftToDestroy = 5;
    int star2BumpsLeftToDestroy = 5;

    Vector3 lastCheckpointPosition;
    Quaternion lastCheckpointRotation;
    /// <summary>
    /// Set by Restart and never cleared, so every later result is one star and zero ranking
    /// seconds.
    /// </summary>
    bool fakeRestartedAtLeastOnce = false;

    float lastDamageTime;
    float lastDamage;

    public Rules(LevelConfig levelConfig, Car playerCar, GameplayStateConnector connector) {
      this.levelConfig = levelConfig;
      this.playerCar = playerCar;
      this.connector = connector;

      navigation = new Navigation(playerCar, connector);

      // lastDamage starts at the level's starting damage, so damage the car begins with never
      // counts as a hit.
      lastTime = Time.time;
      lastDamage = levelConfig.startingDamages;

      SetStartingSecondsLeft();

      connector.InitializeWithPlayerAndLevel(playerCar, levelConfig, navigation.hasMoreThanOneTargetPlace);
    }

    public float secondsLeft {
      get; private set;
    }

    public float secondsLeftForSuccessStateAndRankings {
      get {
        if (fakeRestartedAtLeastOnce)
          return 0;
        else
          return secondsLeft;
      }
    }

    public bool hasMoreThanOneTargetPlace {
      get {
        return navigation.hasMoreThanOneTargetPlace;
      }
    }

    /// <summary>
    /// Stores the pose Restart returns to; until the first call the stored position is the origin.
    /// </summary>
    public void RegisterCheckpoint() {
      lastCheckpointPosition = playerCar.transform.position;
      lastCheckpointRotation = playerCar.transform.rotation;
    }

    /// <summary>
    /// A counter at exactly -1 already counts as lost, even before its destroyed icon appears.
    /// </summary>
    public int GetStarsForCurrentTime() {
      if (fakeRestartedAtLeastOnce)
        return 1;

      if (star3BumpsLeftToDestroy > -1)
        return 3;

      if (star2BumpsLeftToDestroy > -1)
        return 2;

      return 1;
    }

    void SetStartingSecondsLeft() {
      secondsLeft = levelConfig.secondsLimit;
      UpdateStars();
    }

    /// <summary>
    /// The bump counters are not reset here. The flag is set last, so the UpdateStars calls made
    /// during the first restart still run the normal star logic, and the icons are hidden only from
    /// the next update on.
    /// </summary>
    public void Restart(GameplayStateConnector connector, bool goToLastCheckpoint) {
      this.connector = connector;
      navigation.Restart(connector);

      SetStartingSecondsLeft();

      connector.InitializeWithPlayerAndLevel(playerCar, levelConfig, navigation.hasMoreThanOneTargetPlace);
      UpdateAndApplyRulesToGameplayConnector();

      // Zeroing velocity stops the car carrying its previous speed into the checkpoint.
      if (goToLastCheckpoint) {
        playerCar.transform.position = lastCheckpointPosition;
        playerCar.transform.rotation = lastCheckpointRotation;
        playerCar.body.velocity = Vector3.zero;
      }

      fakeRestartedAtLeastOnce = true;
    }

    public void UpdateAndApplyRulesToGameplayConnector(){
      if (levelConfig.showsHealthBar)
        connector.ShowDamages(playerCar.damages.wholeCarPercentageDamages);

      var now = Time.time;
      var deltaTime = now - lastTime;
      lastTime = now;

      // While the camera preview runs, the clock is frozen, but lastTime still advances, so
      // preview time is never charged later.
      if (playerCar.carCamera.previewPhaseOn) {
        connector.SetArrowDistance(0);
      } else {
        // Clamped at 0 so the floored display and CheckLose's <= 0 test never see negative values.
        secondsLeft = Mathf.Max(0, secondsLeft - deltaTime);
        UpdateStars();
      }

      if (levelConfig.hasLimitedTime)
        connector.ShowTime(Mathf.FloorToInt(secondsLeft));

      navigation.UpdateNavigation();
      if (navigation.hasMoreThanOneTargetPlace)
        connector.SetTargetPlaces(navigation.endedPlaces, navigation.placesCount);
    }

    /// <summary>
    /// Works in the XZ plane with Atan2(z, x) angles. Subtracting the camera's bearing from the
    /// target's bearing, both taken relative to the car, gives the target relative to the camera.
    /// Example: target at 90°, car at 0° and camera at 30° gives 60.
    /// </summary>
    void UpdateArrow(Maps.Elements.TargetPlaceController nearestPlace) {
      var fromTo = new Vector2(nearestPlace.transform.position.x - playerCar.transform.position.x, nearestPlace.transform.position.z - playerCar.transform.position.z);
      var targetAngle = Mathf.Atan2(fromTo.y, fromTo.x) * Mathf.Rad2Deg;

      var carForward = new Vector2(playerCar.transform.forward.x, playerCar.transform.forward.z);
      var carAngle = Mathf.Atan2(carForward.y, carForward.x) * Mathf.Rad2Deg;
      
      var cameraForward = new Vector2(Camera.main.transform.forward.x, Camera.main.transform.forward.z);
      var cameraAngle = Mathf.Atan2(cameraForward.y, cameraForward.x) * Mathf.Rad2Deg;

      var angle = Mathf.DeltaAngle(carAngle, targetAngle) - Mathf.DeltaAngle(carAngle, cameraAngle);

      connector.SetArrowAngle(angle);
      connector.SetArrowDistance(fromTo.magnitude);
    }

    public bool CheckWin() {
      return navigation.endedRoute;
    }

    public LoseType CheckLose() {
      var damages = playerCar.damages.wholeCarPercentageDamages;
      // With scratchToDie, any damage above the starting value loses the level.
      if (damages >= 1 || (levelConfig.scratchToDie && damages > levelConfig.startingDamages))
        return LoseType.WAIT_AND_FAIL;
      if (levelConfig.hasLimitedTime && secondsLeft <= 0)
        return LoseType.INSTANT;

      return LoseType.NONE;
    }

    /// <summary>
    /// Damage is applied first, so a star it removes is destroyed in this same call. Example with a
    /// three-star threshold of 30 seconds passed: the first bump fires at 24 (diff 6 ≤ 5+1), then
    /// one fires per second until the sixth at 29 leaves the counter at -1. The next call spawns
    /// the destroyed icon and hides the star. Only one bump fires per call, and a zero limit
    /// disables time bumps.
    /// </summary>
    void UpdateStars() {
      if (fakeRestartedAtLeastOnce) {
        connector.star3.gameObject.SetActive(false);
        connector.star2.gameObject.SetActive(false);
        return;
      }

      UpdateRemovingStarsByDamage();

      var secondsPassed = levelConfig.secondsLimit - secondsLeft;
      if (star3BumpsLeftToDestroy > -1) {
        //Star3
        if (levelConfig.secondsLimit > 0) {
          var star3Diff = levelConfig.calculatedSecondsPassedForThreeStars - secondsPassed;
          if (star3Diff <= star3BumpsLeftToDestroy + 1) {
            connector.star3.SetTrigger("Bump");
            star3BumpsLeftToDestroy--;
          }
        }
      } else {
        if (star3BumpsLeftToDestroy == -1) {
          SpawnDestroyedStar(connector.star3.transform.parent);
          connector.star3.gameObject.SetActive(false);
          star3BumpsLeftToDestroy--;
        }

        //Star2
        if (star2BumpsLeftToDestroy > -1) {
          if (levelConfig.secondsLimit > 0) {
            var star2Diff = levelConfig.calculatedSecondsPassedForTwoStars - secondsPassed;
            if (star2Diff <= star2BumpsLeftToDestroy + 1) {
              connector.star2.SetTrigger("Bump");
              star2BumpsLeftToDestroy--;
            }
          }
        } else if (star2BumpsLeftToDestroy == -1) {
          SpawnDestroyedStar(connector.star2.transform.parent);
          connector.star2.gameObject.SetActive(false);
          star2BumpsLeftToDestroy--;
        }
      }
    }

    void SpawnDestroyedStar(Transform parent) {
      GameObject star = GameObject.Instantiate(connector.destroyedStarPrefab);
      star.transform.SetParent(parent, false);
    }

    /// <summary>
    /// Strips the best surviving star when damage rises and the cooldown has passed. lastDamage
    /// updates even inside the cooldown, so damage taken then never costs a star later.
    /// </summary>
    void UpdateRemovingStarsByDamage() {
      float damages = playerCar.damages.wholeCarPercentageDamages;
      if (damages > lastDamage) {
        lastDamage = damages;
        if (Time.time > lastDamageTime + DAMAGE_COOLDOWN) {
          lastDamageTime = Time.time;

          if (star3BumpsLeftToDestroy > -1) {
            star3BumpsLeftToDestroy = -1;
          } else if (star2BumpsLeftToDestroy > -1) {
            star2BumpsLeftToDestroy = -1;
          }
        }
      }
    }
  }
}
