/*
 * Starts an additive asynchronous load of the scene named MainScene when the component starts,
 * then checks each frame and invokes onLoaded once the load is done, clearing it afterwards so it
 * fires a single time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Maps {
    public class LoadMainSceneAdditively : MonoBehaviour {
        public delegate void OnLoaded();
        public OnLoaded onLoaded;

        AsyncOperation loadOperation = null;

        void Start() {
            loadOperation = SceneManager.LoadSceneAsync("MainScene", LoadSceneMode.Additive);
        }

        void Update() {
            if (loadOperation.isDone && onLoaded != null) {
                onLoaded();
                onLoaded = null;
            }
        }
    }
}
