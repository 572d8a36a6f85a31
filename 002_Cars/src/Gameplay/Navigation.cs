using System.Collections.Generic;
using UnityEngine;

using Cars;
using Maps.Elements;
using States;

namespace Gameplay {
  /// <summary>
  /// Leads the player through the level's target places in their targetPlaceOrder. Places that
  /// share an order are current together, in any order among them; only current places are
  /// visible, and the HUD arrow points at the nearest one.
  /// </summary>
  public class Navigation {
    Car playerCar;
    GameplayStateConnector connector;
    List<TargetPlaceController> places;
    List<TargetPlaceController> currentPlaces = new List<TargetPlaceController>();

    public Navigation(Car playerCar, GameplayStateConnector connector) {
      this.playerCar = playerCar;
      this.connector = connector;

      places = new List<TargetPlaceController>(Object.FindObjectsOfType<TargetPlaceController>());
      places.Sort((a, b) => a.targetPlaceOrder.CompareTo(b.targetPlaceOrder));
    }

    public int placesCount {
      get { return places.Count; }
    }

    public int endedPlaces {
      get { return places.FindAll(place => place.targetPlaceApplied).Count; }
    }

    public bool endedRoute {
      get { return endedPlaces == placesCount; }
    }

    public bool hasMoreThanOneTargetPlace {
      get { return placesCount > 1; }
    }

    public void Restart(GameplayStateConnector connector) {
      this.connector = connector;
      currentPlaces.Clear();
    }

    public void UpdateNavigation() {
      if (currentPlaces.TrueForAll(place => place.targetPlaceApplied)) {
        ShowNextPlaces();
      }

      if (playerCar.carCamera.previewPhaseOn) {
        return;
      }

      TargetPlaceController nearest = null;
      foreach (TargetPlaceController place in currentPlaces) {
        if (!place.targetPlaceApplied && (nearest == null || Distance(place) < Distance(nearest))) {
          nearest = place;
        }
      }
      if (nearest == null) {
        connector.SetArrowDistance(0);
      } else {
        PointArrowAt(nearest);
      }
    }

    void ShowNextPlaces() {
      TargetPlaceController next = places.Find(place => !place.targetPlaceApplied);
      currentPlaces = next == null ? new List<TargetPlaceController>() : places.FindAll(place => place.targetPlaceOrder == next.targetPlaceOrder);
      foreach (TargetPlaceController place in places) {
        place.SetVisible(currentPlaces.Contains(place));
      }
    }

    float Distance(TargetPlaceController place) {
      return Vector3.Distance(place.transform.position, playerCar.transform.position);
    }

    // The angle is measured on the ground from the camera's view direction, counter-clockwise as
    // the arrow turns on the screen.
    void PointArrowAt(TargetPlaceController place) {
      Vector3 fromTo = place.transform.position - playerCar.transform.position;
      Vector3 cameraForward = Camera.main.transform.forward;
      float angle = Mathf.DeltaAngle(Mathf.Atan2(cameraForward.z, cameraForward.x) * Mathf.Rad2Deg, Mathf.Atan2(fromTo.z, fromTo.x) * Mathf.Rad2Deg);

      connector.SetArrowAngle(angle);
      connector.SetArrowDistance(new Vector2(fromTo.x, fromTo.z).magnitude);
    }
  }
}
