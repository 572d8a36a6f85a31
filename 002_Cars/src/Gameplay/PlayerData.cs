/*
 * Stores the player's steering mode and coin balance as integers in PlayerPrefs. Reads fall back
 * to defaults when nothing is saved, and setting coins also refreshes the top-bar coin display.
 */
using UnityEngine;
using GameUI;

namespace Gameplay {
	public static class PlayerData {
		static string steeringModeKey = "player.steering.mode";
		public static SteeringMode steeringMode {
			get {
				return (SteeringMode)PlayerPrefs.GetInt(steeringModeKey, (int)SteeringMode.WHEEL);
			}
			set {
				PlayerPrefs.SetInt(steeringModeKey, (int)value);
			}
		}

		static string coinsKey = "player.coins";
		public static int coins {
			get {
				// A balance of 100 is returned until coins are first written.
				return PlayerPrefs.GetInt(coinsKey, 100);
			}
			set {
				PlayerPrefs.SetInt(coinsKey, value);
				Common.Managers.Manager.Get<GameUI.CommonUIManager>().RefreshTopBarCoins(false);
			}
		}

		#region Enums
		public enum SteeringMode {
			WHEEL,
			BUTTONS,
			GYRO,
		}
		#endregion


	}



}
