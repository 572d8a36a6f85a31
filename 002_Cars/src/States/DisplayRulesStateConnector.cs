/*
 * Fills the pre-level rules panel. Awake wires the start and rankings buttons to optional handlers
 * and hides every rule object. Fill then shows the chosen level's number and the rules that apply
 * to it. Fill only ever activates rule objects, so it relies on the hidden state that Awake sets
 * up.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;
using Common.Managers;
using Maps;

namespace States
{
    /// <summary>
    /// 
    /// 
    /// UI Components required
    /// 
    /// Text levelText
    /// 
    /// GameObject ruleOnEmptyRules
    /// GameObject ruleParkOnTime
    /// GameObject ruleDontScratch
    /// GameObject ruleParkInAreas
    /// 
    /// Button startButton
    /// Button rankingsButton
    /// 
	/// </summary>
    public class DisplayRulesStateConnector : UIConnector
    {
        public delegate void OnButtonClicked();

        public Text levelText;

        public GameObject ruleOnEmptyRules;
        public GameObject ruleOnEmptyRules2;
        public GameObject ruleOnEmptyRules3;
        public GameObject ruleParkOnTime;
        public GameObject ruleDontScratch;
        public GameObject ruleParkInAreas;

        public Button startButton;
        public Button rankingsButton;

        public OnButtonClicked onPlayButtonClicked;
        public OnButtonClicked onRankingsButtonClicked;

        void Awake()
        {
            startButton.onClick.AddListener(() =>
                {
                    if (onPlayButtonClicked != null)
                    {
                        onPlayButtonClicked();
                    }
                });


            rankingsButton.onClick.AddListener(() =>
                {
                    if (onRankingsButtonClicked != null)
                    {
                        onRankingsButtonClicked();
                    }
                });

            // FillWithRules only turns rules on, so a second Fill on the same instance keeps the
            // rules from the first call.
            ruleOnEmptyRules.SetActive(false);
            ruleOnEmptyRules2.SetActive(false);
            ruleOnEmptyRules3.SetActive(false);
            ruleParkOnTime.SetActive(false);
            ruleDontScratch.SetActive(false);
            ruleParkInAreas.SetActive(false);
        }

        // Public API

		public void Fill(bool hasMoreThanOneParkingPlace)
        {
            // Both the level number and the config come from the LevelsManager's current choice.
            levelText.text = Manager.Get<Maps.LevelsManager>().currentChoosedLevelNo.ToString();
            FillWithRules(Manager.Get<Maps.LevelsManager>().currentChoosedLevel, hasMoreThanOneParkingPlace);
        }

        private void FillWithRules(LevelConfig config, bool hasMoreThanOneParkingPlace)
        {
            bool hasSomething = false;

            if (config.hasLimitedTime)
            {
                ruleParkOnTime.SetActive(true);
                hasSomething = true;
            }

            if (config.scratchToDie)
            {
                ruleDontScratch.SetActive(true);
                hasSomething = true;
            }
            
            if(hasMoreThanOneParkingPlace)
            {
                ruleParkInAreas.SetActive(true);
                hasSomething = true;
            }

            // The three empty-rule objects appear together only when no rule applied. An example
            // is a level with no time limit, no scratch rule and one parking place.
            if (!hasSomething)
            {
                ruleOnEmptyRules.SetActive(true);
                ruleOnEmptyRules2.SetActive(true);
                ruleOnEmptyRules3.SetActive(true);
            }

            // For levels without rankings, the rankings button's parent object is hidden. Nothing
            // here turns it back on.
            if(!Gameplay.RankingsIdentifiers.RankingsEnabledForLevelNo(config.levelNo))
            {
                rankingsButton.transform.parent.gameObject.SetActive(false);
            }
        }
    }
}
