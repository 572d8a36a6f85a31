/*
 * Bootstraps the game: Awake starts loading the main scene additively. Once it reports loaded, the
 * state machine switches to LoadingState and this object destroys itself.
 */
using UnityEngine;

using Common.Managers;
using Common.Utils;
using Maps;
using Cars;
using Cars.Skeletons;
using States;

namespace Gameplay {
  public class StartGame : MonoBehaviour {

    void Awake() {
      var loadGame = gameObject.AddComponent<LoadMainSceneAdditively>();
      loadGame.onLoaded = OnMainSceneLoaded;
    }

    void OnMainSceneLoaded() {
      Manager.Get<Common.Managers.StateMachineManager>().SetState<LoadingState>(null);

      GameObject.Destroy(gameObject);
    }
  }
}
