/*
 * Test panel that sets upgrade levels with sliders and a throttle type with a dropdown, then
 * rebuilds the car. Start connects each slider to a handler that snaps the slider to fixed steps
 * and updates its label. The toggle button shows or hides the panel. Apply turns the slider values
 * into an UpgradesConfig, prepares the skeleton with it and respawns the car.
 */
using Cars;
using UnityEngine;
using UnityEngine.UI;
using Cars.Skeletons;
using Cars.Upgrades;

public class TestUpgradesAreaController : MonoBehaviour
{
    public GameObject testUpgradesAreaGameObject;
    public Button testUpgradesButton;

    //Sliders
    public Slider visualSlider;
    public Slider speedSlider;
    public Slider controlabilitySlider;
    public Slider handlingSlider;
    public Slider durabilitySlider;

    //Texts
    public Text visualText;
    public Text speedText;
    public Text controlabilityText;
    public Text handlingText;
    public Text durabilityText;

    public Dropdown throttleDropdown;
    public Button applyButton;
    public Skeleton carSkeleton;

    void Start()
    {
        visualSlider.onValueChanged.AddListener(VisualChanged);
        speedSlider.onValueChanged.AddListener(SpeedChanged);
        controlabilitySlider.onValueChanged.AddListener(ControlabilityChanged);
        handlingSlider.onValueChanged.AddListener(HandlingChanged);
        durabilitySlider.onValueChanged.AddListener(DurabilityChanged);
        testUpgradesButton.onClick.AddListener(OnClickUpgradesButton);
        applyButton.onClick.AddListener(OnClickApplyButton);
    }

    void OnClickUpgradesButton()
    {
        testUpgradesAreaGameObject.SetActive(!testUpgradesAreaGameObject.activeSelf);
        // The label reads "PLAY" while the panel is open and "UPGRADE" while it is hidden.
        testUpgradesButton.GetComponentInChildren<Text>().text =
            testUpgradesAreaGameObject.activeSelf == false ? "UPGRADE" : "PLAY";
    }

    void VisualChanged(float value)
    {
        // Assigning the snapped value calls this handler again through onValueChanged; that second
        // pass rounds to the same value, so the recursion stops there. For example, 0.9 snaps to
        // 1.0 and the label shows VISUAL 3.
        visualSlider.value = RoundToPart(value, 3);
        visualText.text = "VISUAL " + (int) (visualSlider.value * 3);
    }

    void SpeedChanged(float value)
    {
        // Speed snaps to steps of 1/7 (0.3 becomes 2/7), while the label scales the value by
        // UpgradesConfig.MAX_LEVEL.
        speedSlider.value = RoundToPart(speedSlider.value, 7);
        speedText.text = "SPEED " + (int) (speedSlider.value * UpgradesConfig.MAX_LEVEL);
    }
    
    void ControlabilityChanged(float value)
    {
        controlabilitySlider.value = RoundToPart(controlabilitySlider.value, 7);
        controlabilityText.text = "CONTROLABILITY " + (int) (controlabilitySlider.value * UpgradesConfig.MAX_LEVEL);
    }
    
    void HandlingChanged(float value)
    {
        handlingSlider.value = RoundToPart(handlingSlider.value, 7);
        handlingText.text = "HANDLING " + (int) (handlingSlider.value * UpgradesConfig.MAX_LEVEL);
    }
    
    void DurabilityChanged(float value)
    {
        durabilitySlider.value = RoundToPart(durabilitySlider.value, 7);
        durabilityText.text = "DURABILITY " + (int) (durabilitySlider.value * UpgradesConfig.MAX_LEVEL);
    }

    /// <summary>
    /// Snaps factor to the nearest multiple of 1/parts, using Mathf.RoundToInt on factor * parts.
    /// </summary>
    float RoundToPart(float factor, int parts)
    {
        return Mathf.RoundToInt(factor * parts) / (float)parts;
    }

    void OnClickApplyButton()
    {
        UpgradesConfig upgrades = new UpgradesConfig();
        // A single truncated visual level is copied into all four visual upgrade fields.
        int levelVisual = (int)(visualSlider.value * 3);
        upgrades.visualSpeed = levelVisual;
        upgrades.visualControlability = levelVisual;
        upgrades.visualDurability = levelVisual;
        upgrades.visualBrakes = levelVisual;
        upgrades.speed = (int)(speedSlider.value * UpgradesConfig.MAX_LEVEL);
        upgrades.controlability = (int)(controlabilitySlider.value * UpgradesConfig.MAX_LEVEL);
        // The handling slider sets the brakes field.
        upgrades.brakes = (int)(handlingSlider.value * UpgradesConfig.MAX_LEVEL);
        upgrades.durability = (int)(durabilitySlider.value * UpgradesConfig.MAX_LEVEL);
        
        // The dropdown index is cast directly to CarWheels.AccelerationType, so the dropdown's
        // options must be in the enum's order. Starting damage comes from the level currently
        // chosen in LevelsManager.
        carSkeleton.Prepare(new PreparePlayerCar(true, true, (CarWheels.AccelerationType) throttleDropdown.value),
            new PrepareVisualUpgrades(upgrades), new PreparePhysicalUpgrades(upgrades), new PrepareDamagedCar(Common.Managers.Manager.Get<Maps.LevelsManager>().currentChoosedLevel.startingDamages));

        // The respawn comes after Prepare, so the car under the skeleton respawns with the new
        // settings.
        carSkeleton.GetComponentInChildren<Car>().Respawn();
    }
}
