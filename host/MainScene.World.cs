// The main scene's world: camera, light and weathers, the car skeletons with their visualisations
// and configs, the map elements and the levels made of schemes.
using System;
using System.Collections.Generic;
using UnityEngine;
using Cars;
using Cars.Camera;
using Cars.Damages;
using Cars.PlayerInput;
using Cars.Skeletons;
using Cars.Upgrades;
using Common.Behaviours;
using Maps;
using Maps.Elements;
using Maps.Schemes;

namespace Host
{
	public static partial class MainScene
	{
		/// <summary>
		/// The order matters. A name's index is also the player car's index, its upgrade level in
		/// every stat and its acceleration type. These names also end the visualisation resource
		/// paths and must include the "pickup" used in level 5.
		/// </summary>
		static readonly string[] visualisations = { "sedan", "hatchback", "pickup" };

		/// <summary>
		/// Builds in dependency order: the sun exists before WeatherManager's setup holds it, the
		/// config is registered before the skeletons that name it, and both skeletons exist before
		/// PlayerCarsManager and the levels use them.
		/// </summary>
		static void BuildWorld(Transform managers)
		{
			GameObject rig = Root("CameraRig");
			GameObject cameraGO = Child(rig.transform, "Main Camera", true);
			cameraGO.tag = "MainCamera";
			UnityEngine.Camera camera = cameraGO.AddComponent<UnityEngine.Camera>();
			cameraGO.AddComponent<Skybox>();
			On<WeatherColorCorrection>(cameraGO, c =>
			{
				c.simpleColorCorrectionCurvesShader = new Shader { name = "colorCorrectionCurves" };
				// A quarter through the day: its colours a quarter of the way from the start ones to the end ones.
				c.dayEndInfo.colorMultiply = 1.4f;
				c.currentDayTime = 0.25f;
			});
			On<CameraController>(rig, c => c.camera = camera);

			Light sun = Root("Directional Light").AddComponent<Light>();
			Add<WeatherManager>(managers, "WeatherManager", c =>
			{
				c.globalDirectionalLight = sun;
				// Makes one WeatherInfo per enum value, so a new weather type gets an entry
				// without changes here. The skybox material name is the lowercased type plus
				// "Sky"; for example, NIGHT_RAINY gives "night_rainySky".
				foreach (WeatherManager.WeatherType type in Enum.GetValues(typeof(WeatherManager.WeatherType)))
				{
					// NIGHT and NIGHT_RAINY count as night, and rain comes from DAY_RAINY and
					// NIGHT_RAINY. So NIGHT_RAINY gets rain, vignette, halos, intensity 0.2, dark
					// blue ambient and black fog. DAY gets none of the flags, intensity 1, and
					// gray ambient and fog.
					bool night = type == WeatherManager.WeatherType.NIGHT || type == WeatherManager.WeatherType.NIGHT_RAINY;
					c.weatherInfos.Add(new WeatherManager.WeatherInfo
					{
						type = type,
						skyboxMaterial = Material(type.ToString().ToLower() + "Sky"),
						hasRain = type == WeatherManager.WeatherType.DAY_RAINY || type == WeatherManager.WeatherType.NIGHT_RAINY,
						hasNightVignette = night,
						hasHalosAndLights = night,
						directionalLightIntensity = night ? 0.2f : 1f,
						ambientColor = night ? new Color(0.1f, 0.1f, 0.3f) : Color.gray,
						fogColor = night ? Color.black : Color.gray,
					});
				}
			});

			// Each look is registered under a path ending in its name, such as
			// "Cars/Visualisations/Medium/Prefabs/sedan". The car infos below name it only by
			// visualisationPrefabName together with the MEDIUM size.
			foreach (string name in visualisations)
				StandIn.AddResource("Cars/Visualisations/Medium/Prefabs/" + name, Visualisation(name));
			// The skeletons keep only the config's name, so the config is registered under
			// "Cars/SkeletonsConfigs/MediumSkeletonConfig" and that same name is passed to both
			// skeletons.
			var config = ScriptableObject.CreateInstance<CarCommonConfigScriptableObject>();
			config.name = "MediumSkeletonConfig";
			CommonConfig(config.commonConfig);
			StandIn.AddResource("Cars/SkeletonsConfigs/" + config.name, config);

			// Both skeletons share one config but sit on different layers, "Player Car" and "Car".
			// The NPC AI's block mask looks at "Car" only.
			Skeleton playerSkeleton = SkeletonPrefab("PlayerCar", "Player Car", config.name);
			Skeleton npcSkeleton = SkeletonPrefab("NPCCar", "Car", config.name);
			Add<PlayerCarsManager>(managers, "PlayerCarsManager", c =>
			{
				// Makes one info per visualisation, all on the player skeleton. Car i gets level i
				// in all four stats and acceleration type (AccelerationType)i, so the enum needs
				// the values 0, 1 and 2. Example: pickup is car 2, with level 2 everywhere.
				c.playerCarInfos = new PlayerCarsManager.PlayerCarInfo[visualisations.Length];
				for (int i = 0; i < visualisations.Length; i++)
					c.playerCarInfos[i] = new PlayerCarsManager.PlayerCarInfo
					{
						skeleton = playerSkeleton,
						visualisationPrefabName = visualisations[i],
						visualisationSize = VisualisationsLoader.Size.MEDIUM,
						upgradesConfig = new UpgradesConfig { brakes = i, controlability = i, durability = i, speed = i },
						accelerationType = (CarWheels.AccelerationType)i,
					};
			});
			// Built last, once the NPC skeleton exists for the spawners and parked cars.
			Add<LevelsManager>(managers, "LevelsManager", c => c.levels = Levels(npcSkeleton));
		}

		/// <summary>
		/// A car's look: the body (its materials "corner1".."corner4" take the damage and lights),
		/// the wheels, the light points and the visual upgrade parts.
		/// </summary>
		static GameObject Visualisation(string name)
		{
			GameObject root = Child(prefabs, name, true);
			SkinnedMeshRenderer body = Child(root.transform, "body", true).AddComponent<SkinnedMeshRenderer>();
			body.sharedMaterials = new[] { Material("corner1"), Material("corner2"), Material("corner3"), Material("corner4"), Material("paint") };
			On<SetMainTextureOnStart>(body.gameObject, c => c.mainTexture = new Texture2D(4, 4) { name = name + "Texture" });
			foreach (string wheel in new[] { "blWheel", "brWheel", "rlWheel", "rrWheel" })
			{
				GameObject w = Child(root.transform, wheel, true);
				// The position comes from the name. A second letter 'l' puts the wheel on the left
				// at x -0.8, otherwise on the right at 0.8. A first letter 'b' puts it at the back
				// at z -1.3, otherwise at the front at 1.3. So blWheel sits at (-0.8, 0.35, -1.3)
				// and rlWheel at (-0.8, 0.35, 1.3), matching the skeleton's colliders.
				w.transform.localPosition = new Vector3(wheel[1] == 'l' ? -0.8f : 0.8f, 0.35f, wheel[0] == 'b' ? -1.3f : 1.3f);
				w.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "wheel", bounds = new Bounds(Vector3.zero, new Vector3(0.25f, 0.7f, 0.7f)) };
				w.AddComponent<MeshRenderer>().sharedMaterials = new[] { Material("tyre") };
				// Each wheel gets a light point at its own x, height 0.7 and 1.6 times its z. For
				// example, blLight lands at (-0.8, 0.7, -2.08), beyond the car's back end.
				Child(root.transform, wheel.Replace("Wheel", "Light"), true).transform.localPosition = new Vector3(w.transform.localPosition.x, 0.7f, w.transform.localPosition.z * 1.6f);
			}
			// Twelve parts, Brakes1 through Speed3, all start inactive.
			foreach (string part in new[] { "Brakes", "Controlability", "Durability", "Speed" })
				for (int level = 1; level <= 3; level++)
					Child(root.transform, part + level, true).SetActive(false);
			return root;
		}

		static GameObject ParticlesPrefab(string name)
		{
			GameObject go = Child(prefabs, name, true);
			go.AddComponent<ParticleSystem>();
			return go;
		}

		static void CommonConfig(CarCommonConfig c)
		{
			c.centerOfMass = new Vector3(0f, 0.3f, 0f);
			c.skidmarkPrefab = ParticlesPrefab("skidmark");
			// The thresholds rise 0.3, 0.6, 0.95. Smoke comes first, with its start colour lerped
			// to black, then fire, then an explosion, which is the only effect with explodesCar
			// set.
			c.effectsConfigs = new[]
			{
				new CarDamages.DamageEffectConfig { damagesTreshold = 0.3f, effect = new DamageParticles { particlesPrefab = ParticlesPrefab("smoke").GetComponent<ParticleSystem>(), lerpStartColor = true, lerpedStartColorTo = Color.black } },
				new CarDamages.DamageEffectConfig { damagesTreshold = 0.6f, effect = new DamageParticles { particlesPrefab = ParticlesPrefab("fire").GetComponent<ParticleSystem>() } },
				new CarDamages.DamageEffectConfig { damagesTreshold = 0.95f, effect = new DamageParticles { particlesPrefab = ParticlesPrefab("explosion").GetComponent<ParticleSystem>(), explodesCar = true } },
			};
			// These are the two ends of the physics range: for example, max speed 100 to 160,
			// motor power 900 to 1800 and life multiplier 1 to 2.
			c.worstPhysicsConfig = new SkeletonPhysicsConfiguration { brakesPower = 900, tiresStiffness = 1, maxSteerAngle = 35, maxSpeed = 100, motorPower = 900, lifeMultiplier = 1 };
			c.bestPhysicsConfig = new SkeletonPhysicsConfiguration { brakesPower = 1500, tiresStiffness = 2, maxSteerAngle = 45, maxSpeed = 160, motorPower = 1800, lifeMultiplier = 2 };
			c.speedFactoredParams = new SpeedFactoredParamsCameraEffectConfig();
			c.manualParams = new ManualParamsEffectConfig();
			c.speedShake = new SpeedShakeEffectConfig();
		}

		/// <summary>
		/// The physical car a visualisation is put on: its body, four wheel colliders and every
		/// part of the Car, on a layer of its own role.
		/// </summary>
		static Skeleton SkeletonPrefab(string name, string layer, string configName)
		{
			GameObject go = Child(prefabs, name, true);
			// LayerMask.NameToLayer returns -1 for a layer name the project does not define, so
			// "Player Car" and "Car" must exist.
			go.layer = LayerMask.NameToLayer(layer);
			go.AddComponent<Collider>();
			On<Rigidbody>(go, b => b.mass = 1200f);
			On<Car>(go);
			CarWheels wheels = On<CarWheels>(go);
			// Adds a wheel collider child at the given x and z, with height and radius both 0.35,
			// the same height as the visual wheels.
			WheelCollider Wheel(string wheel, float x, float z)
			{
				GameObject w = Child(go.transform, wheel, true);
				w.transform.localPosition = new Vector3(x, 0.35f, z);
				return On<WheelCollider>(w, c => c.radius = 0.35f);
			}
			// rl and rr sit at z 1.3, the front, while bl and br sit at -1.3, the back. This
			// matches the visual wheel names and spots.
			wheels.rlWheel = Wheel("rlWheelCollider", -0.8f, 1.3f);
			wheels.rrWheel = Wheel("rrWheelCollider", 0.8f, 1.3f);
			wheels.blWheel = Wheel("blWheelCollider", -0.8f, -1.3f);
			wheels.brWheel = Wheel("brWheelCollider", 0.8f, -1.3f);
			On<CarGears>(go, c => c.gearsMaxRPMs = new[] { 150f, 300f, 450f, 600f, 800f });
			On<CarDamages>(go, c => c.effectsParent = Child(go.transform, "Effects", true).transform);
			On<CarLights>(go, c =>
			{
				LensFlare Flare(string flare) { return Child(go.transform, flare, true).AddComponent<LensFlare>(); }
				c.rlFlare = Flare("rlFlare");
				c.rrFlare = Flare("rrFlare");
				c.blFlare = Flare("blFlare");
				c.brFlare = Flare("brFlare");
				c.frontLight = Child(go.transform, "frontLight", true).AddComponent<Light>();
				c.backLight = Child(go.transform, "backLight", true).AddComponent<Light>();
			});
			On<CarSlipEffects>(go);
			On<CarPlayerInput>(go);
			Child(go.transform, "SimplifiedPhysicsParent", true).AddComponent<Collider>();
			// A bit mask holding only the "Car" layer. For example, if "Car" is layer 8, the mask
			// is 1 << 8, which is 256.
			On<CarSimpleAIInput>(go, c => c.blockRaycastMask = 1 << LayerMask.NameToLayer("Car"));
			On<CarCamera>(go);
			On<CarUpgrades>(go);
			On<CarTimedEffects>(go);
			// The Skeleton is added last and returned. It holds just the common config's name.
			return On<Skeleton>(go, s => s.commonConfigName = configName);
		}
			// ---- Map elements and levels

		static Mesh Quad(string name)
		{
			// A 25 by 25 square, flat at y 0 and centred on the origin, made of two triangles over
			// its four corners.
			return new Mesh
			{
				name = name,
				vertices = new[] { new Vector3(-12.5f, 0f, -12.5f), new Vector3(12.5f, 0f, -12.5f), new Vector3(-12.5f, 0f, 12.5f), new Vector3(12.5f, 0f, 12.5f) },
				triangles = new[] { 0, 2, 1, 2, 3, 1 },
			};
		}

		/// <summary>
		/// A road tile: static ground parts sharing a material (combined by TileOptimizer), a tree,
		/// a street lamp with its halo, a sign and birds.
		/// </summary>
		static GameObject Tile()
		{
			GameObject tile = Child(prefabs, "RoadTile", true);
			tile.AddComponent<OptimizeThis>();
			// Fetched once, so road and pavement hold the same material reference.
			Material asphalt = Material("asphalt");
			foreach (string part in new[] { "road", "pavement" })
			{
				GameObject ground = Child(tile.transform, part, true);
				ground.isStatic = true;
				ground.AddComponent<MeshFilter>().sharedMesh = Quad(part);
				ground.AddComponent<MeshRenderer>().sharedMaterials = new[] { asphalt };
			}
			GameObject tree = Child(tile.transform, "Tree", true);
			tree.isStatic = true;
			tree.AddComponent<MeshFilter>().sharedMesh = Quad("tree");
			tree.AddComponent<MeshRenderer>().sharedMaterials = new[] { Material("leaves") };
			GameObject lamp = Child(tile.transform, "StreetLamp", true);
			// The lamp stands 6 to the side, and its halo light sits 5 above it.
			lamp.transform.localPosition = new Vector3(6f, 0f, 0f);
			GameObject halo = Child(lamp.transform, "Halo", true);
			halo.transform.localPosition = new Vector3(0f, 5f, 0f);
			halo.AddComponent<Light>();
			GameObject sign = Child(tile.transform, "Sign", true);
			sign.AddComponent<MeshRenderer>();
			On<ApplyMaterialsToRenderer>(sign, c => c.materials = new[] { Material("signFront"), Material("signBack") });
			On<SwarmCenter>(Child(tile.transform, "Birds", true), c => c.speed = 20f);
			return tile;
		}

		static GameObject Element<T>(string name, Action<T> setup = null) where T : Component
		{
			GameObject go = Child(prefabs, name, true);
			go.AddComponent<Collider>();
			On(go, setup);
			return go;
		}

		/// <summary>
		/// Places schemes under one level root. Put makes a child named after the prefab plus
		/// "Scheme", at (x, 0, z) and turned yaw degrees about y. The scheme gets the prefab and
		/// its name before the caller's setup runs.
		/// </summary>
		sealed class LevelBuilder
		{
			public GameObject root;

			public T Put<T>(GameObject prefab, float x, float z, float yaw = 0f, Action<T> setup = null) where T : Scheme
			{
				GameObject go = Child(root.transform, prefab.name + "Scheme", true);
				go.transform.localPosition = new Vector3(x, 0f, z);
				go.transform.localEulerAngles = new Vector3(0f, yaw, 0f);
				return On<T>(go, s =>
				{
					s.schemeName = prefab.name;
					s.prefab = prefab;
					if (setup != null)
						setup(s);
				});
			}
		}

		static List<LevelConfig> Levels(Skeleton npcSkeleton)
		{
			GameObject tile = Tile();
			GameObject spawner = Element<PlayerCarSpawner>("PlayerCarSpawner");
			GameObject place = Element<TargetPlaceController>("TargetPlace");
			Child(place.transform, "Particle System Parking", true).AddComponent<ParticleSystem>();
			Child(place.transform, "parking_end_v2", true).SetActive(false);
			GameObject checkpoint = Element<Checkpoint>("Checkpoint");
			GameObject hole = Element<Hole>("Hole");
			GameObject despawner = Element<Despawner>("Despawner");
			GameObject slide = Element<TimedEffectsApplier>("SlideZone", c => c.appliedEffect = new CarTimedEffects.Effect { type = CarTimedEffects.EffectType.ROTATE });
			GameObject slow = Element<TimedEffectsApplier>("SlowDownZone", c => c.appliedEffect = new CarTimedEffects.Effect { type = CarTimedEffects.EffectType.SLOW_DOWN, power = 2f });
			GameObject roadBlock = Element<RoadBlockArea>("RoadBlock", c => c.animator = c.gameObject.AddComponent<Animator>());
			GameObject carSpawner = Child(prefabs, "CarSpawner", true);
			carSpawner.AddComponent<CarSpawner>();

			var levels = new List<LevelConfig>();
			// The root is named from the count before the add, so the first level is Level1. Each
			// level gets three tiles at z 0, Grid.HEIGHT and twice Grid.HEIGHT, plus the player
			// spawner at the origin. Its LevelConfig is added at once, so list order is level
			// order.
			LevelBuilder Level(Action<LevelConfigBehaviour> rules, bool showAdLevel = false)
			{
				var level = new LevelBuilder { root = Child(prefabs, "Level" + (levels.Count + 1), true) };
				On(level.root, rules);
				for (int i = 0; i < 3; i++)
					level.Put<TileScheme>(tile, 0f, i * Grid.HEIGHT);
				level.Put<PlayerCarScheme>(spawner, 0f, 0f);
				levels.Add(new LevelConfig { prefab = level.root, showAdLevel = showAdLevel });
				return level;
			}
			// Put sets the position before setup runs, so the nav point added here is the place's
			// own x and z. For example, level 2's place gives (5, 45).
			TargetPlaceScheme Place(TargetPlaceScheme s, int order)
			{
				s.targetPlaceOrder = order;
				s.navPoints.Add(new Vector2(s.transform.localPosition.x, s.transform.localPosition.z));
				return s;
			}

			// 1: no time limit, one place.
			Level(r => r.weatherType = WeatherManager.WeatherType.DAY).Put<TargetPlaceScheme>(place, 0f, 40f, 0f, s => Place(s, 0));
			// 2: the time limit kills.
			Level(r => { r.timePassedToDie = true; r.secondsLimit = 30; r.secondsPassedForThreeStars = 10; r.secondsPassedForTwoStars = 20; })
				.Put<TargetPlaceScheme>(place, 5f, 45f, 90f, s => Place(s, 0));
			// 3: a leaderboard level: the seconds left are its score.
			Level(r => { r.weatherType = WeatherManager.WeatherType.NIGHT; r.secondsLimit = 40; })
				.Put<TargetPlaceScheme>(place, -5f, 50f, 0f, s => Place(s, 0));
			// 4: a scratch kills; two places, in order.
			LevelBuilder scratch = Level(r => r.scratchToDie = true);
			// Orders 0 and 1 set the sequence of the two places.
			scratch.Put<TargetPlaceScheme>(place, 5f, 30f, 0f, s => Place(s, 0));
			scratch.Put<TargetPlaceScheme>(place, -5f, 55f, 180f, s => Place(s, 1));
			// 5: traffic, parked cars and every map element.
			LevelBuilder city = Level(r => { r.weatherType = WeatherManager.WeatherType.DAY_RAINY; r.timePassedToDie = true; r.secondsLimit = 60; r.startingDamages = 0.1f; });
			city.Put<TargetPlaceScheme>(place, 0f, 60f, 0f, s => Place(s, 0));
			// One spawner at the start side makes at most 3 cars with a delay between 1 and 3. A
			// second spawner at the far end faces back, with its cars stopped and starting damages
			// of 0.2.
			city.Put<SpawnerScheme>(carSpawner, -10f, 0f, 0f, s => { s.skeletonToSpawn = npcSkeleton; s.maxSpawns = 3; s.delayMinMax = new Common.Utils.MinMax { min = 1, max = 3 }; });
			city.Put<SpawnerScheme>(carSpawner, 10f, 70f, 180f, s => { s.skeletonToSpawn = npcSkeleton; s.startStopped = true; s.startingDamages = 0.2f; });
			// Parked cars use the NPC skeleton's object as their prefab, and "pickup" must be one
			// of the registered visualisations.
			city.Put<NPCCarScheme>(npcSkeleton.gameObject, 5f, 20f, 0f, s => s.visualisationPrefabName = "pickup");
			city.Put<NPCCarScheme>(npcSkeleton.gameObject, -5f, 35f, 180f, s => s.startingDamages = 0.3f);
			city.Put<Scheme>(checkpoint, 0f, 25f);
			city.Put<Scheme>(hole, 8f, 45f);
			city.Put<Scheme>(despawner, -10f, 70f);
			city.Put<Scheme>(slide, 0f, 15f);
			city.Put<Scheme>(slow, 0f, 50f);
			city.Put<Scheme>(roadBlock, 0f, 65f, 90f);
			// 6: an ad level.
			Level(r => r.weatherType = WeatherManager.WeatherType.NIGHT_RAINY, true).Put<TargetPlaceScheme>(place, 0f, 35f, 0f, s => Place(s, 0));
			// Returns six levels, the last of them being the only ad level.
			return levels;
		}

		/// <summary>
		/// The level tester's boot scene: StartTestGameForMinelix and its level, hidden until the
		/// main scene has loaded, with a street lamp halo on each of its tiles.
		/// </summary>
		public static void BuildTestBoot()
		{
			GameObject level = new GameObject("TestLevel");
			level.SetActive(false);
			On<LevelConfigBehaviour>(level, r => r.weatherType = WeatherManager.WeatherType.NIGHT);
			// Two tiles, at z 0 and at Grid.HEIGHT, each with a lamp whose halo holds a light.
			for (int i = 0; i < 2; i++)
			{
				GameObject tile = Child(level.transform, "RoadTile", true);
				tile.transform.localPosition = new Vector3(0f, 0f, i * Grid.HEIGHT);
				Child(Child(tile.transform, "StreetLamp", true).transform, "Halo", true).AddComponent<Light>();
			}
			GameObject start = new GameObject("StartTestGameForMinelix");
			// The start object is given the inactive level built above.
			On<StartTestGameForMinelix>(start, s => s.startTestGame = level);
		}
	}
}
