/*
 * Registers a checkpoint in the current GameplayState whenever any collider enters this trigger;
 * other states ignore it.
 */
using UnityEngine;

using Common.Managers;
using States;

namespace Maps.Elements {
  public class Checkpoint : MonoBehaviour {
    void OnTriggerEnter(Collider collider) {
      var state = Manager.Get<Common.Managers.StateMachineManager>().currentState as GameplayState;

      if (state != null)
      {
        state.RegisterCheckpoint();
      }
        
    }
  }
}
