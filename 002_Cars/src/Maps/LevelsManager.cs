using System.Collections.Generic;
using UnityEngine;
using Common.Managers;
using Gameplay;

namespace Maps {
    /// <summary>
    /// The levels in their order (numbered from 1), the chosen one, and the player's progress:
    /// finished and skipped levels and the best stars, kept in PlayerPrefs.
    /// </summary>
    public class LevelsManager : Manager {
        public enum LevelState {
            BLOCKED,
            AVAIBLE,
            FINISHED
        }

        public List<LevelConfig> levels = new List<LevelConfig>();

        public int currentChoosedLevelNo { get; set; } = 1;

        public LevelConfig currentChoosedLevel {
            get { return GetConfigWithNo(currentChoosedLevelNo); }
        }

        public override void Init() {
            for (int i = 0; i < levels.Count; i++) {
                levels[i].levelNo = i + 1;
            }
        }

        public LevelConfig GetConfigWithNo(int levelNo) {
            if (levelNo < 1 || levelNo > levels.Count) {
                return null;
            }
            return levels[levelNo - 1];
        }

        /// <summary>
        /// Level 1 and every level after a finished or skipped one are open.
        /// </summary>
        public LevelState GetStateFor(LevelConfig config) {
            if (IsFinished(config.levelNo)) {
                return LevelState.FINISHED;
            }
            int previousNo = config.levelNo - 1;
            if (previousNo < 1 || IsFinished(previousNo) || IsSkipped(previousNo)) {
                return LevelState.AVAIBLE;
            }
            return LevelState.BLOCKED;
        }

        public int GetStarsForLevel(int levelNo) {
            return PlayerPrefs.GetInt(StarsKey(levelNo), 0);
        }

        public int GetStarsForChoosenLevel() {
            return GetStarsForLevel(currentChoosedLevelNo);
        }

        /// <summary>
        /// Only a better result is kept.
        /// </summary>
        public void SetNewStarsForChoosenLevel(int stars) {
            if (stars > GetStarsForChoosenLevel()) {
                PlayerPrefs.SetInt(StarsKey(currentChoosedLevelNo), stars);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Marks the chosen level finished and, on a leaderboard level, reports the seconds left
        /// as the score.
        /// </summary>
        public void FinishedChoosenLevel(Rules rules) {
            PlayerPrefs.SetInt(FinishedKey(currentChoosedLevelNo), 1);
            PlayerPrefs.Save();

            string rankingId = RankingsIdentifiers.RankingIdForLevelNo(currentChoosedLevelNo);
            if (rankingId != null) {
                long score = RankingsHelper.TimeToScore(rules.secondsLeftForSuccessStateAndRankings);
                Social.ReportScore(score, rankingId, (bool success) => {
                    Debug.Log("Score " + score + " reported to " + rankingId + ": " + success);
                });
            }
        }

        /// <summary>
        /// Skipping pays to open the next level, so it is offered only while the next one is
        /// blocked.
        /// </summary>
        public bool IsChoosenLevelSkippable() {
            LevelConfig next = GetConfigWithNo(currentChoosedLevelNo + 1);
            return next != null && GetStateFor(next) == LevelState.BLOCKED;
        }

        public void SkipChoosenLevel() {
            PlayerPrefs.SetInt(SkippedKey(currentChoosedLevelNo), 1);
            PlayerPrefs.Save();
        }

        private bool IsFinished(int levelNo) {
            return PlayerPrefs.GetInt(FinishedKey(levelNo), 0) == 1;
        }

        private bool IsSkipped(int levelNo) {
            return PlayerPrefs.GetInt(SkippedKey(levelNo), 0) == 1;
        }

        private static string FinishedKey(int levelNo) {
            return "level" + levelNo + "Finished";
        }

        private static string SkippedKey(int levelNo) {
            return "level" + levelNo + "Skipped";
        }

        private static string StarsKey(int levelNo) {
            return "level" + levelNo + "Stars";
        }
    }
}
