/*
 * Turns gameplay events into achievement reports. Callers invoke the Notify methods as things
 * happen, and each one checks its own condition. Any event that passes goes through Achieve, which
 * looks up the id for the achievement type and reports progress of 100 through the social platform
 * manager cached in Init, so Init must run before any Notify call. The only state kept between
 * calls is a per-session count of destroyed NPC cars.
 */
using UnityEngine;
using Cars.Upgrades;
using Maps;
using Common.Managers;

namespace Gameplay
{
    public class AchievementsManager : Manager
    {
        private Common.Managers.SocialPlatformManager socialPlatformManager;
        /// <summary>
        /// Only NotifyNewSession resets this, so it spans every level played in between.
        /// </summary>
        private int npcsDestroyedInOneSession = 0;

        public override void Init ()
        {
            this.socialPlatformManager = Get<Common.Managers.SocialPlatformManager> ();
        }

        public void NotifyNewSession()
        {
            this.npcsDestroyedInOneSession = 0;
        }
        
        public void NotifyLevelFinished(int levelNo, bool success, Rules rules)
        {
            if (success == true) 
            {
                LevelsManager levelsManager = Get<LevelsManager> ();
                LevelConfig levelConfig = levelsManager.GetConfigWithNo (levelNo);
                
                // Levels whose secondsLimit is zero never give this achievement. On other levels,
                // finishing with fewer than 3 seconds left qualifies.
                if (rules.secondsLeft < 3 && levelConfig.secondsLimit != 0)
                {
                    this.Achieve (AchievementsIdentifiers.AchievementType.LAST_SECOND_SUCCESS);
                }
                
                // These use integer division, so with 12 levels the milestones are 4, 6 and 12.
                // The else-if chain checks level 1 first, so when a milestone equals an earlier
                // one only the first match is reported. For example, with 3 levels the third
                // milestone is 1, which is caught by the first-level check.
                int thirdOfLevels = levelsManager.levels.Count / 3;
                int halfOfLevels = levelsManager.levels.Count / 2;
                int lastLevelNo = levelsManager.levels.Count;
                if (levelNo == 1)
                {
                    this.Achieve (AchievementsIdentifiers.AchievementType.FINISHED_FIRST_LEVEL);
                }
                else if (levelNo == thirdOfLevels)
                {
                    this.Achieve (AchievementsIdentifiers.AchievementType.FINISHED_THIRD_LEVELS);
                }
                else if (levelNo == halfOfLevels) 
                {
                    this.Achieve (AchievementsIdentifiers.AchievementType.FINISHED_HALF_LEVELS);
                }
                else if (levelNo == lastLevelNo) 
                {
                    this.Achieve (AchievementsIdentifiers.AchievementType.FINISHED_ALL_LEVELS);
                }
            }
        }
        
        public void NotifyPlayerCarDestroyed()
        {
            this.Achieve (AchievementsIdentifiers.AchievementType.DESTROYED_PLAYER_CAR);
        }
        
        public void NotifyNPCCarDestroyed()
        {
            this.npcsDestroyedInOneSession += 1;
            // The check is >= rather than ==, so the fifth destruction and every later one in the
            // same session report the achievement again.
            if (this.npcsDestroyedInOneSession >= 5) 
            {
                this.Achieve (AchievementsIdentifiers.AchievementType.DESTROYED_FIVE_NPCS_CARS);
            }
        }
        
        public void NotifyUpgradeBought(UpgradesConfig upgrades)
        {
            if (upgrades.visualSpeed == 3 && 
                upgrades.visualDurability == 3 && 
                upgrades.visualControlability == 3 && 
                upgrades.visualBrakes == 3) 
            {
                this.Achieve (AchievementsIdentifiers.AchievementType.UPGRADED_CAR_MAX);
            }
        }
        
        private void Achieve(AchievementsIdentifiers.AchievementType type)
        {
            string achievementId = AchievementsIdentifiers.AchievementIdForType (type);
            this.socialPlatformManager.social.ReportProgress (achievementId, 100);
        }
    }
}
