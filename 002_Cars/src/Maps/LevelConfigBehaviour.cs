/*
 * Scene component holding one level's settings: weather, an optional time limit with its two- and
 * three-star thresholds, starting damage and a scratch flag. CopyFrom pulls every field from
 * another instance and ApplyTo pushes the same seven fields into a LevelConfig, so the two types
 * mirror each other field for field.
 */
using System;
using UnityEngine;

namespace Maps {
    [Serializable]
    public class LevelConfigBehaviour : MonoBehaviour {
        public WeatherManager.WeatherType weatherType;
        public bool timePassedToDie = false;
        public int secondsLimit = 0;
        public int secondsPassedForTwoStars = 0;
        public int secondsPassedForThreeStars = 0;
        public float startingDamages = 0.0f;
        public bool scratchToDie = false;


        /// <summary>
        /// Plain field copy with no null check, so other must not be null; a new setting has to be
        /// added here and in ApplyTo.
        /// </summary>
        public void CopyFrom(LevelConfigBehaviour other) {
            this.weatherType = other.weatherType;
            this.timePassedToDie = other.timePassedToDie;
            this.secondsLimit = other.secondsLimit;
            this.secondsPassedForTwoStars = other.secondsPassedForTwoStars;
            this.secondsPassedForThreeStars = other.secondsPassedForThreeStars;
            this.startingDamages = other.startingDamages;
            this.scratchToDie = other.scratchToDie;
        }


        public void ApplyTo(LevelConfig levelConfig) {
            levelConfig.weatherType = this.weatherType;
            levelConfig.timePassedToDie = this.timePassedToDie;
            levelConfig.secondsLimit = this.secondsLimit;
            levelConfig.secondsPassedForTwoStars = this.secondsPassedForTwoStars;
            levelConfig.secondsPassedForThreeStars = this.secondsPassedForThreeStars;
            levelConfig.startingDamages = this.startingDamages;
            levelConfig.scratchToDie = this.scratchToDie;
        }
    }
}
