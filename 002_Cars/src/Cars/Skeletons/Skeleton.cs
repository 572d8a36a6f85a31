using UnityEngine;

namespace Cars.Skeletons {
    /// <summary>
    /// The physical car (body, colliders, wheel colliders and the Car's parts) that a
    /// visualisation is put on. The visualisation prefab holds the SkinnedMeshRenderer and, by
    /// name, the wheel renderers "blWheel", "brWheel", "rlWheel", "rrWheel" and the light points
    /// "blLight", "brLight", "rlLight", "rrLight".
    /// </summary>
    public class Skeleton : MonoBehaviour {
        public GameObject visualisationPrefab;
        /// <summary>
        /// The CarCommonConfigLoader config of this skeleton.
        /// </summary>
        public string commonConfigName;

        [SerializeField]
        private GameObject visualisation;

        /// <summary>
        /// Puts the visualisation on the car, loads the common config and leaves the optional parts
        /// off; then each strategy, in order, readies the car for its role. Can be called again on
        /// a running car, which Car.Respawn then resets.
        /// </summary>
        public void Prepare(params PrepareStrategy[] strategies) {
            Car car = GetComponentInChildren<Car>();
            PutVisualisation(car);
            car.skeletonConfig = CarCommonConfigLoader.get.GetConfig(commonConfigName);

            car.playerInput.enabled = false;
            car.carCamera.enabled = false;
            car.simpleAIInput.enabled = false;
            car.lights.enabled = false;
            car.slipEffects.enabled = false;
            car.upgrades.enabled = false;

            foreach (PrepareStrategy strategy in strategies) {
                strategy.Prepare(car);
            }

            if (car.lights.enabled) {
                car.lights.AssignFlaresPositions(Point("blLight"), Point("brLight"), Point("rlLight"), Point("rrLight"));
            }
        }

        private void PutVisualisation(Car car) {
            if (visualisation != null) {
                Destroy(visualisation);
            }
            visualisation = Instantiate(visualisationPrefab, car.transform);
            car.mainRenderer = visualisation.GetComponentInChildren<SkinnedMeshRenderer>();
            car.wheels.InitWithVisualisationRenderers(WheelRenderer("blWheel"), WheelRenderer("brWheel"), WheelRenderer("rlWheel"), WheelRenderer("rrWheel"));
        }

        private Renderer WheelRenderer(string name) {
            return visualisation.transform.FindChildRecursively(name).GetComponent<Renderer>();
        }

        private Vector3 Point(string name) {
            return visualisation.transform.FindChildRecursively(name).position;
        }
    }
}
