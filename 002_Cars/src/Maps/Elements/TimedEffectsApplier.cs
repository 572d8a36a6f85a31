/*
 * Passes this one configured effect instance to TryToApplyEffect on the CarTimedEffects of any car
 * whose collider enters the trigger.
 */
using UnityEngine;

using Common.Managers;
using Cars;

namespace Maps.Elements {
  public class TimedEffectsApplier : MonoBehaviour {
    public CarTimedEffects.Effect appliedEffect = new CarTimedEffects.Effect();

    void OnTriggerEnter(Collider collider) {
      var carTimedEffects = collider.GetComponentInParent<CarTimedEffects>();
      if (carTimedEffects != null) {
        carTimedEffects.TryToApplyEffect(appliedEffect);
      }
    }
  }
}
