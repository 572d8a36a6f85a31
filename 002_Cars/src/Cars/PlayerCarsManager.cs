/*
 * Spawns the player's cars from per-car inspector data and answers shop questions about the chosen
 * car. Each spawn instantiates the car's skeleton prefab and assigns its visualisation. It then
 * runs Skeleton.Prepare with four steps: player setup, physical upgrades, visual upgrades and
 * starting damage. Upgrade levels come from the car's base values plus upgrades owned in
 * ShopManager. Shop item ids use a 1-based car id, which is always the array index plus one.
 */
using UnityEngine;
using System;
using Cars.Skeletons;
using Cars.Upgrades;
using Common.Managers;
using Gameplay;

namespace Cars {
    public class PlayerCarsManager : Manager {
        [Serializable]
        public class PlayerCarInfo {
            public Skeleton skeleton;
            public string visualisationPrefabName;
            public VisualisationsLoader.Size visualisationSize;
            public UpgradesConfig upgradesConfig;
            public CarWheels.AccelerationType accelerationType;
        }

        public PlayerCarInfo[] playerCarInfos;
        /// <summary>
        /// Index into playerCarInfos. It starts at 0, and the public setter clamps it.
        /// </summary>
        private int currentChoosenCarIndex = 0;

        public int carsCount {
            get { return playerCarInfos.Length; }
        }

        public int choosenCarIndex {
            get {
                return currentChoosenCarIndex;
            }
            set {
                // Clamped to a valid index. For example, with 4 cars a value of 7 becomes 3 and -2
                // becomes 0.
                currentChoosenCarIndex = Mathf.Clamp(value, 0, carsCount - 1);
            }
        }

        private PlayerCarInfo choosenCar {
            get {
                return playerCarInfos[choosenCarIndex];
            }
        }

        public override void Init() {
            // This only logs the problem; initialisation carries on with fewer cars.
            if(playerCarInfos.Length < 3) {
                Debug.LogError("There should be at least 3 player cars defined!");
            }
        }

        public GameObject SpawnPlayerCar(float startingDamages) {
            return SpawnPlayerCar(choosenCarIndex, startingDamages, true);
        }

        /// <summary>
        /// The visualisation is set before Prepare runs. playMode drives both allowPlayerInput and
        /// allowCamera, so with false the car gets neither input nor camera. The same
        /// UpgradesConfig instance feeds both the physical and the visual upgrade steps.
        /// </summary>
        private GameObject SpawnPlayerCar(int index, float startingDamages, bool playMode = true) {
            PlayerCarInfo carInfo = playerCarInfos[index];
            GameObject go = GameObject.Instantiate(carInfo.skeleton.gameObject);
            Skeleton skeleton = go.GetComponent<Skeleton>();
            skeleton.visualisationPrefab = VisualisationsLoader.GetVisualisation(carInfo.visualisationPrefabName, carInfo.visualisationSize);
            UpgradesConfig upgrades = ConstructUpgradesConfigForCar(index);
            skeleton.Prepare(
                new PreparePlayerCar(playMode, playMode, carInfo.accelerationType), 
                new PreparePhysicalUpgrades(upgrades),
                new PrepareVisualUpgrades(upgrades),
                new PrepareDamagedCar(startingDamages));
            return go;
        }

        /// <summary>
        /// Spawns every car with no damage, input or camera, in array order. The caller owns and
        /// must destroy the returned objects.
        /// </summary>
        public GameObject[] SpawnAllPlayerCarsForUpgrades() {
            GameObject[] prefabs = new GameObject[playerCarInfos.Length];
            for(int i = 0; i < prefabs.Length; i++) {
                prefabs[i] = SpawnPlayerCar(i, 0f, false);
            }
            return prefabs;
        }

        public bool IsChoosenCarBought() {
            return IsCarBought(currentChoosenCarIndex);
        }

        private bool IsCarBought(int carIndex) {
            // Shop ids are 1-based: index 0 maps to car id 1.
            int carId = carIndex + 1;
            return Manager.Get<ShopManager>().Owns(ShopItems.GetIdForCar(carId));
        }

        public int GetChoosenCarPrice() {
            int carId = currentChoosenCarIndex + 1;
            return Manager.Get<ShopManager>().GetPrice(ShopItems.GetIdForCar(carId));
        }

        /// <summary>
        /// Builds a fresh config so the increments below leave the serialized per-car config
        /// untouched. Owned upgrades are only counted when the car itself is bought; an unbought
        /// car gets only its base values. Each of the three levels is checked on its own, so owning
        /// levels 1 and 3 but not 2 still adds 2. Example: base speed 1 with speed levels 1 and 2
        /// owned gives speed 3 and visualSpeed raised by 2 over its base.
        /// </summary>
        public UpgradesConfig ConstructUpgradesConfigForCar(int carIndex) {
            UpgradesConfig upgradesConfig = new UpgradesConfig();
            upgradesConfig.brakes = playerCarInfos[carIndex].upgradesConfig.brakes;
            upgradesConfig.controlability = playerCarInfos[carIndex].upgradesConfig.controlability;
            upgradesConfig.durability = playerCarInfos[carIndex].upgradesConfig.durability;
            upgradesConfig.speed = playerCarInfos[carIndex].upgradesConfig.speed;
            upgradesConfig.visualBrakes = playerCarInfos[carIndex].upgradesConfig.visualBrakes;
            upgradesConfig.visualControlability = playerCarInfos[carIndex].upgradesConfig.visualControlability;
            upgradesConfig.visualDurability = playerCarInfos[carIndex].upgradesConfig.visualDurability;
            upgradesConfig.visualSpeed = playerCarInfos[carIndex].upgradesConfig.visualSpeed;

            ShopManager sm = Manager.Get<ShopManager>();
            if(IsCarBought(carIndex)) {
                int carId = carIndex + 1;
                for(int i = 1; i <= 3; i++) {
                    bool hasBrakes = sm.Owns(ShopItems.GetIdForUpgrade(carId, "brakes", i));
                    bool hasControlability  = sm.Owns(ShopItems.GetIdForUpgrade(carId, "controlability", i));
                    bool hasDurability = sm.Owns(ShopItems.GetIdForUpgrade(carId, "durability", i));
                    bool hasSpeed = sm.Owns(ShopItems.GetIdForUpgrade(carId, "speed", i));
                    if(hasBrakes) {
                        upgradesConfig.brakes++;
                        upgradesConfig.visualBrakes++;
                    }
                    if(hasControlability) {
                        upgradesConfig.controlability++;
                        upgradesConfig.visualControlability++;
                    }
                    if(hasDurability) {
                        upgradesConfig.durability++;
                        upgradesConfig.visualDurability++;
                    }
                    if(hasSpeed) {
                        upgradesConfig.speed++;
                        upgradesConfig.visualSpeed++;
                    }
                }
            }

            return upgradesConfig;
        }
    }
}
