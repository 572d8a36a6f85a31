/*
 * Builds the level-selection grid. FillWithLevels destroys the tiles from its previous call and
 * instantiates one levelPrefab copy per LevelConfig. FillLevelObject configures each copy before
 * it is parented to levelsGrid. Each tile shows only the prefab child named after the level's
 * state, with its number or ad icon, its stars and a click handler. Cup children are shown or
 * moved when rankings are enabled for the level. Clicks reach the owner through onLevelClicked,
 * along with that tile's LevelConfig.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States
{
    public class ChooseLevelStateConnector : UIConnector
    {
        public delegate void OnLevelClicked(Maps.LevelConfig levelConfig);

        public GridLayoutGroup levelsGrid;
        public GameObject levelPrefab;
        public ScrollRect scrollRect;
        public GameObject waitingOverlayGameObject;

        public OnLevelClicked onLevelClicked;

        private Dictionary<string, Sprite> loadedLocationIcons = new Dictionary<string, Sprite>();

        /// <summary>
        /// Holds the tiles made by the last FillWithLevels call, so the next call can destroy them.
        /// </summary>
        private List<GameObject> spawnedLevelsGameObjects = new List<GameObject>();

        void Awake() 
        {
        }

        public void FillWithLevels(List<Maps.LevelConfig> levelConfig)
        {
            loadedLocationIcons.Clear();

            foreach (GameObject child in spawnedLevelsGameObjects)
            {
                Destroy(child);
            }

            spawnedLevelsGameObjects.Clear();

            Maps.LevelsManager levelsManager = Common.Managers.Manager.Get<Maps.LevelsManager>();

            foreach (Maps.LevelConfig config in levelConfig)
            {
                GameObject levelGO = Object.Instantiate(levelPrefab);
                FillLevelObject(levelsManager, levelGO, config);

                levelGO.transform.SetParent(levelsGrid.transform, false);

                spawnedLevelsGameObjects.Add(levelGO);
            }

            // Setting this to 1 scrolls the refilled list back to its top.
            scrollRect.verticalNormalizedPosition = 1;
        }

        void FillLevelObject(Maps.LevelsManager manager, GameObject levelGO, Maps.LevelConfig config)
        {
            Maps.LevelsManager.LevelState state = manager.GetStateFor(config);
            string stateName;

            // Selects which prefab child to show: BLOCKED maps to the child named 3, AVAIBLE to 2,
            // and FINISHED or any other value to 1.
            switch(state)
            {
                case Maps.LevelsManager.LevelState.BLOCKED:
                    stateName = "3";
                    break;
                case Maps.LevelsManager.LevelState.AVAIBLE:
                    stateName = "2";
                    break;
                case Maps.LevelsManager.LevelState.FINISHED:
                default:
                    stateName = "1";
                    break;
            }

            bool cupEnabled = Gameplay.RankingsIdentifiers.RankingsEnabledForLevelNo(config.levelNo);
           
            for (int i = 0; i < levelGO.transform.childCount; i++)
            {
                Transform child = levelGO.transform.GetChild(i);

                if (child.name == stateName)
                {
                    child.gameObject.SetActive(true);
                    Text text = child.GetComponentInChildren<Text>();

                    if (text != null)
                    {
                        // Ad levels get an empty label and an active AdIcon sibling instead of the
                        // level number.
                        if(!config.showAdLevel)
                        {
                            text.text = config.levelNo.ToString();
                        }
                        else
                        {
                            text.text = string.Empty;
                        }

                        Transform adIcon = text.transform.parent.FindChild("AdIcon");
                        if (adIcon != null)
                        {
                            if (!config.showAdLevel)
                            {
                                adIcon.gameObject.SetActive(false);
                            }
                            else
                            {
                                adIcon.gameObject.SetActive(true);
                            }
                        }
                    }

                    Button button = child.GetComponentInChildren<Button>();

                    if (button != null)
                    {
                        Maps.LevelConfig thatConfig = config;
                        // At click time this invokes whatever onLevelClicked holds, passing the
                        // config captured for this tile.
                        button.onClick.AddListener(() => onLevelClicked(thatConfig));
                    }

                    if (state == Maps.LevelsManager.LevelState.FINISHED)
                    {
                        int stars = manager.GetStarsForLevel(config.levelNo);
                        Transform starsGroup = child.FindChildRecursively("StarsGroup");

                        // Each earned star activates the first child of the next slot under
                        // StarsGroup. For example, 2 stars light slots 0 and 1.
                        for (int j = 0; j < stars; j++)
                        {
                            starsGroup.GetChild(j).GetChild(0).gameObject.SetActive(true);
                        }
                    }
                }
                else if (state == Maps.LevelsManager.LevelState.BLOCKED && child.name == "CupDisabled" && cupEnabled == true)
                {
                    child.gameObject.SetActive(true);
                }
                else if (state != Maps.LevelsManager.LevelState.BLOCKED && child.name == "CupEnabled" && cupEnabled == true)
                {
                    child.gameObject.SetActive(true);
                    // Reparenting CupEnabled removes it from levelGO, so the next sibling slides
                    // into index i, and i-- makes the loop visit it. For example, with children
                    // 1,2,3,CupEnabled,CupDisabled, at i=3 CupEnabled moves away, CupDisabled
                    // becomes index 3 and is checked next.
                    child.transform.SetParent(levelGO.transform.FindChild(stateName).GetChild(0).GetChild(0), false);
                    i--;
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
}
