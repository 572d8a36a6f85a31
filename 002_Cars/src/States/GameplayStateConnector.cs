/*
 * Drives the in-game HUD. InitializeWithPlayerAndLevel hands the on-screen controls to the car's
 * input and camera and lays out the health, time and spots panels for the level. After that,
 * ShowDamages, ShowTime, SetTargetPlaces and the arrow setters are called with new values, and the
 * first three cache the last value and skip repeats. FixedUpdate ties the night vignette's alpha
 * to the camera pitch and pulses the health bar's front color while health is low.
 */
namespace States {
	using Gameplay;
    using Common.Managers;
	using Common.Managers.States.UI;
    using GameUI;
    using UnityEngine;
	using Cars;
	using Cars.Skeletons;
	using UnityEngine.UI;
	using Maps;

	public class GameplayStateConnector : UIConnector {
		public delegate void OnButtonClicked();

		/// <summary>
		/// The health bar background is this base width plus one pill width for each pill, as set
		/// in SetDamagesBackgroundLengthInPills.
		/// </summary>
		private const float BAR_BACKGROUND_BASE_WIDTH = 33.9f;
		private const float BAR_BACKGROUND_PILL_WIDTH = 20.62857f;
		
		public TestUpgradesAreaController testUpgradesController;
		
		public GameUI.SimpleRepeatButton goButton;
		public GameUI.SimpleRepeatButton brakeButton;
		public Image steeringWheelImage;
		public SimpleRepeatButton steeringWheelArea;
		public GameUI.SimpleRepeatButton rotateCarButton;
		public Button pauseButton;
		public OnButtonClicked onPauseButtonClicked;
		public Image nightVignette;
		public bool nightVignetteEnabled {
			get {
				return nightVignette.enabled;
			}
			set {
				nightVignette.enabled = value;
			}
		}

		// GPS
		public Transform directionArrow;
		public Image directionArrowImage;
		public SimpleRepeatArea steeringButtonLeft;
		public SimpleRepeatArea steeringButtonRight;
		
		// Damages
		public Color healthNormalColor;
		public Color healthLowColor;
		
		public Color healthFrontTintColorFrom;
		public Color healthFrontTintColorTo;
		
		public Animator damagesAnimator;
		
		public RectTransform healthTransform;
		public RectTransform healthBarPillsTransform;
		
		public Image healthBarPillsImage;
		
		public RectTransform healthBarBackgroundTransform;
		
		public Image healthBarFrontImage;
		/// <summary>
		/// Full width of the pills bar in anchor units. It is cached in Awake, before ShowDamages
		/// starts moving anchorMax.
		/// </summary>
		private float pillsAnchorXDelta;
		
		// Time limit
		public RectTransform timeTransform;
		public Text timeText;
		
		// Target places
		public RectTransform spotsTransform;
		public Animator spotsAnimator;
		public Text spotsText;
		
		// Stars
		public Animator star1;
		public Animator star2;
		public Animator star3;
		public GameObject destroyedStarPrefab;
		
		public RectTransform crosspromoPivot;
		
		/// <summary>
		/// These caches start at -1, so the first ShowDamages, ShowTime or SetTargetPlaces call is
		/// not skipped unless it passes -1 itself.
		/// </summary>
		private float lastDamagesFactor = -1;
		private int pills;
		private float lowHealthLimit;
		private bool animateHealthFrontColor;
		
		private int lastSecondsLimit = -1;
		private int lastCurrentTargetPlaces = -1;
		
		private void Awake() {
			pillsAnchorXDelta = healthBarPillsTransform.anchorMax.x - healthBarPillsTransform.anchorMin.x;
			testUpgradesController.gameObject.SetActive(false);
		}
		
		private void Start() {
			if (pauseButton != null) {
				pauseButton.onClick.AddListener(delegate {
					if (onPauseButtonClicked != null) onPauseButtonClicked();
				});
			}
			
			star1.gameObject.SetActive(true);
			star2.gameObject.SetActive(true);
			star3.gameObject.SetActive(true);
		}
		
		private void FixedUpdate() {
			UpdateVignette();
			UpdateLowHealthFrontAnimation();
		}
		
		private void UpdateVignette() {
			
			if (nightVignetteEnabled) {
			
			    // Alpha is 1 minus the non-negative dot of the camera's forward with down. Looking
			    // straight down gives dot 1 and no vignette, looking level or upward gives dot 0
			    // and full vignette, and a 60-degree downward pitch gives about 0.87, so alpha is
			    // about 0.13.
			    Vector3 forward = Camera.main.transform.forward;
			    float vdot = Vector3.Dot(forward, Vector3.down);
			    vdot = Mathf.Max(vdot, 0);

		        Color nightVignetteColor = nightVignette.color;
		        nightVignetteColor.a = 1 - vdot;
			    nightVignette.color = nightVignetteColor;
			}
		}
		
		private void UpdateLowHealthFrontAnimation() {
			if (!animateHealthFrontColor) {
				healthBarFrontImage.color = healthFrontTintColorFrom;
			} else {
				// PingPong over Time.time with length 1 sweeps 0 to 1 and back every two seconds,
				// blending between the two front tints.
				float pingPong = Mathf.PingPong (Time.time, 1f);
				healthBarFrontImage.color = Color.Lerp(healthFrontTintColorFrom, healthFrontTintColorTo, pingPong);
			}
		}
		

		// GPS
		public void SetArrowAngle(float angle) {
			// Rotates the arrow about the z axis, which is the screen plane for UI.
			directionArrow.eulerAngles = Vector3.forward * angle;
		}

		public void SetArrowDistance(float distance) {
			// Within 5 units alpha is (distance - 2) / 3, so 2 gives 0, 3.5 gives 0.5 and nearly 5
			// gives nearly 1. Color.Lerp clamps, so below 2 the arrow is fully transparent.
			if (distance < 5f) {
				distance -= 2;
				float alpha = distance / 3f;
				directionArrowImage.color = Color.Lerp(new Color(1, 1, 1, 0f), Color.white, alpha);
			} else {
				directionArrowImage.color = Color.white;
			}
		}
		
		
		
		public void InitializeWithPlayerAndLevel(Car car, LevelConfig levelConfig, bool hasMoreThanOneParkingPlace) {
			testUpgradesController.carSkeleton = car.GetComponentInParent<Skeleton>();
			
			// Controles
			car.playerInput.goButton = goButton;
			car.playerInput.brakeButton = brakeButton;
			car.playerInput.steeringWheel.steeringWheelImage = steeringWheelImage;
			car.playerInput.steeringWheel.steeringWheelArea = steeringWheelArea;
			car.playerInput.steeringButtons.steeringButtonLeft = steeringButtonLeft;
			car.playerInput.steeringButtons.steeringButtonRight = steeringButtonRight;
			car.carCamera.rotateCarButton = rotateCarButton;
			
			int pills = car.CalculateDurabilityPillsForUI();
			SetDamagesBackgroundLengthInPills(pills);
			
			// Set before InitializeWithLevel because its ShowDamages call compares against it.
			// With scratchToDie, 1.1 exceeds every showFactor for non-negative damage, so the
			// warning look stays on. Otherwise the limit is one pill's share, for example 0.25
			// with 4 pills, and 0 pills gives infinity.
			lowHealthLimit = levelConfig.scratchToDie ? 1.1f : 1f / pills;
			
			InitializeWithLevel(levelConfig, hasMoreThanOneParkingPlace);
		}
		
		private void InitializeWithLevel(LevelConfig levelConfig, bool hasMoreThanOneParkingPlace) {
			SetArrowAngle(0f);
			
			// HUD
			if (levelConfig.showsHealthBar) {
				healthTransform.gameObject.SetActive(true);
				ShowDamages(levelConfig.startingDamages);
			} else {
				healthTransform.gameObject.SetActive(false);
			}
			
			if (levelConfig.hasLimitedTime) {
				timeTransform.gameObject.SetActive(true);
				ShowTime(levelConfig.secondsLimit);

				if (!levelConfig.showsHealthBar) {
					timeTransform.sizeDelta = Vector2.zero;
				}
			} else {
				timeTransform.gameObject.SetActive(false);
			}

			if (hasMoreThanOneParkingPlace) {
				spotsTransform.gameObject.SetActive(true);

				if (!levelConfig.hasLimitedTime) {
					spotsTransform.anchoredPosition = new Vector2(spotsTransform.anchoredPosition.x, -50);
				}
			} else {
				spotsTransform.gameObject.SetActive(false);
			}
		}
		
		private void SetDamagesBackgroundLengthInPills(int pillsCount) {
			// For example, 4 pills give 33.9 + 4 × 20.62857 ≈ 116.41; the height is kept.
			healthBarBackgroundTransform.sizeDelta = new Vector2(BAR_BACKGROUND_BASE_WIDTH + BAR_BACKGROUND_PILL_WIDTH * pillsCount, healthBarBackgroundTransform.sizeDelta.y);
		}
		
		public void ShowDamages(float damagesFactor) {
			if (lastDamagesFactor == damagesFactor) {
				return;
			}
			lastDamagesFactor = damagesFactor;
			
			float showFactor = 1f - damagesFactor;

			healthBarPillsTransform.sizeDelta = Vector2.right * -4f;			
			// The right anchor shrinks from the fixed left anchor. With anchors 0.1 to 0.9 the
			// delta is 0.8, and damage 0.25 gives showFactor 0.75, so anchorMax.x = 0.1 + 0.6 =
			// 0.7.
			healthBarPillsTransform.anchorMax = new Vector2(healthBarPillsTransform.anchorMin.x + showFactor * pillsAnchorXDelta, healthBarPillsTransform.anchorMax.y);

			animateHealthFrontColor = showFactor <= lowHealthLimit;
			if (animateHealthFrontColor) {
				healthBarPillsImage.color = healthLowColor;
			} else {
				healthBarPillsImage.color = healthNormalColor;
			}
			
			// Bump plays for every new non-zero factor, including a drop such as 0.5 to 0.2, but
			// not when damage returns to 0.
			if (damagesFactor != 0) {
				damagesAnimator.SetTrigger("Bump");
			}
		}
		
		public void ShowTime(int secondsLimit) {
			// Negative and repeated values are ignored, and below 10 seconds the text turns red.
			if (lastSecondsLimit == secondsLimit || secondsLimit < 0) {
				return;
			}
			lastSecondsLimit = secondsLimit;
			timeText.text = RankingsHelper.FormatTime(secondsLimit);
			
			if (secondsLimit < 10) {
				timeText.color = new Color(0.8f, 0.2f, 0.2f);
			} else {
				timeText.color = Color.white;
			}
		}
		
		public void SetTargetPlaces(int current, int max) {		
			// Only a change of current refreshes the text and animation, so a new max with the
			// same current stays unshown.
			if (lastCurrentTargetPlaces != current) {
				lastCurrentTargetPlaces = current;
				spotsAnimator.SetTrigger("Bump");
				spotsText.text = current + "/" + max;
			}
		}
	}
}
