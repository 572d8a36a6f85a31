using Cars.Camera;
using Cars.Damages;
using Cars.PlayerInput;
using Cars.Upgrades;
using Common.Managers;
using Common.Managers.Audio;
using Gameplay;
using Gameplay.Audio;
using UnityEngine;

namespace Cars
{
    /// <summary>
    /// The car's hub: its parts on the same object, the configs Skeleton.Prepare sets before the
    /// parts start, and the car's sounds.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class Car : MonoBehaviour
    {
        private const int BASE_DURABILITY_PILLS = 5;

        public CarCommonConfig skeletonConfig;
        public CarInstanceConfig carConfig = new CarInstanceConfig();
        public SkinnedMeshRenderer mainRenderer;

        public Rigidbody body { get; private set; }
        public CarWheels wheels { get; private set; }
        public CarGears gears { get; private set; }
        public CarDamages damages { get; private set; }
        public CarLights lights { get; private set; }
        public CarSlipEffects slipEffects { get; private set; }
        public CarPlayerInput playerInput { get; private set; }
        public CarSimpleAIInput simpleAIInput { get; private set; }
        public CarCamera carCamera { get; private set; }
        public CarUpgrades upgrades { get; private set; }

        /// <summary>
        /// The player drives the car; a car shown in the garage or driven by the AI is no player.
        /// </summary>
        public bool isPlayer { get { return playerInput.enabled; } }

        private AudioSource engineSource;
        private Vector3 spawnPosition;
        private Quaternion spawnRotation;

        private void Awake()
        {
            body = GetComponent<Rigidbody>();
            wheels = GetComponent<CarWheels>();
            gears = GetComponent<CarGears>();
            damages = GetComponent<CarDamages>();
            lights = GetComponent<CarLights>();
            slipEffects = GetComponent<CarSlipEffects>();
            playerInput = GetComponent<CarPlayerInput>();
            simpleAIInput = GetComponent<CarSimpleAIInput>();
            carCamera = GetComponent<CarCamera>();
            upgrades = GetComponent<CarUpgrades>();
        }

        private void Start()
        {
            spawnPosition = transform.position;
            spawnRotation = transform.rotation;
        }

        public void PlaySound(GameSound sound)
        {
            new Sound { clip = Manager.Get<ClipsManager>().GetClipFor(sound) }.Play();
        }

        /// <summary>
        /// Keeps the looping engine sound playing at the given pitch.
        /// </summary>
        public void PlayEngineSound(float pitch = 1f)
        {
            if (engineSource == null)
            {
                engineSource = gameObject.AddComponent<AudioSource>();
                engineSource.playOnAwake = false;
                engineSource.loop = true;
                engineSource.clip = Manager.Get<ClipsManager>().GetClipFor(GameSound.CAR_ENGINE);
                engineSource.outputAudioMixerGroup = Manager.Get<SoundsManager>().masterMixerGroup;
            }
            engineSource.pitch = pitch;
            if (!engineSource.isPlaying)
            {
                engineSource.Play();
            }
        }

        public void StopEngineSound()
        {
            if (engineSource != null)
            {
                engineSource.Stop();
            }
        }

        /// <summary>
        /// CarDamages calls this when the car is destroyed: the wreck goes silent, stops driving and
        /// its wheels are knocked askew.
        /// </summary>
        public void ExplodeEffect()
        {
            if (isPlayer)
            {
                Manager.Get<AchievementsManager>().NotifyPlayerCarDestroyed();
            }
            else
            {
                Manager.Get<AchievementsManager>().NotifyNPCCarDestroyed();
            }

            playerInput.enabled = false;
            wheels.motorTorque = 0f;
            StopEngineSound();
            wheels.ApplyRandomRotationsToVisualisations();
            // Stopped, so the wheels stay askew.
            wheels.enabled = false;
        }

        public void RestoreHealth()
        {
            damages.ConstructDamagesInfo();
        }

        /// <summary>
        /// Health bar pills: more for a car whose durability upgrades make it last longer.
        /// </summary>
        public int CalculateDurabilityPillsForUI()
        {
            return Mathf.Max(1, Mathf.CeilToInt(BASE_DURABILITY_PILLS * carConfig.lifeMultiplier));
        }

        /// <summary>
        /// Traffic leaves the level; the player's car is never taken away.
        /// </summary>
        public void Despawn()
        {
            if (!isPlayer)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// A car in a hole is lost, as a destroyed one.
        /// </summary>
        public void EnteredHole()
        {
            if (damages.wholeCarPercentageDamages < 1f)
            {
                damages.Explode();
            }
        }

        /// <summary>
        /// The car again at its spawn pose, at rest, with the configuration and visualisation a
        /// new Skeleton.Prepare gave it.
        /// </summary>
        public void Respawn()
        {
            transform.position = spawnPosition;
            transform.rotation = spawnRotation;
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;

            damages.ConstructDamagesInfo();
            // The wheels and the lights read the configuration, and the lights the weather, at Start.
            wheels.Invoke("Start", 0f);
            if (lights.enabled)
            {
                lights.Invoke("Start", 0f);
            }
            if (upgrades.enabled)
            {
                upgrades.ShowParts();
            }
        }
    }
}
