using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using Gameplay.Audio;
using Cars;

namespace States
{
	/// <summary>
	/// Choose a car, buy it and its upgrades, then play. The player cars stand in the garage with
	/// their bought upgrades; only the chosen one is shown.
	/// </summary>
	public class GarageState : ParkingsonUIState<GarageStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode
		{
			get
			{
				return TopBarController.TopBarMode.BackAndSettings;
			}
		}

		protected override TopBarController.OnReturnTransition topBarOnReturnTransition
		{
			get
			{
				return () =>
				{
					Manager.Get<StateMachineManager>().SetState<ChooseLevelState>();
				};
			}
		}

		private PlayerCarsManager carsManager;
		private GameObject[] cars;

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			carsManager = Manager.Get<PlayerCarsManager>();

			connector.onPreviousCarButtonClicked = () => ChooseCar(carsManager.choosenCarIndex - 1);
			connector.onNextCarButtonClicked = () => ChooseCar(carsManager.choosenCarIndex + 1);
			connector.onBuyCarButtonClicked = OnBuyCar;
			connector.onUpgradeButtonClicked = OnBuyUpgrade;
			connector.onPlayButtonClicked = OnPlay;

			SpawnCars();
		}

		public override void FinishState()
		{
			DestroyCars();

			base.FinishState();
		}

		/// <summary>
		/// Spawned again after each purchase, as a bought car or upgrade changes the car's look.
		/// </summary>
		private void SpawnCars()
		{
			DestroyCars();
			cars = carsManager.SpawnAllPlayerCarsForUpgrades();
			ChooseCar(carsManager.choosenCarIndex);
		}

		private void DestroyCars()
		{
			if (cars != null)
			{
				foreach (GameObject car in cars)
				{
					Destroy(car);
				}
				cars = null;
			}
		}

		private void ChooseCar(int carIndex)
		{
			// The manager clamps the index to its cars.
			carsManager.choosenCarIndex = carIndex;

			for (int i = 0; i < cars.Length; i++)
			{
				cars[i].SetActive(i == carsManager.choosenCarIndex);
			}

			connector.Fill(carsManager.choosenCarIndex, carsManager.carsCount, carsManager.IsChoosenCarBought(), carsManager.GetChoosenCarPrice());
		}

		private void OnBuyCar()
		{
			Buy(ShopItems.GetIdForCar(carsManager.choosenCarIndex + 1));
		}

		private void OnBuyUpgrade(UpgradeItemController item)
		{
			string itemId = ShopItems.GetIdForUpgrade(carsManager.choosenCarIndex + 1, item.currentUpgradeType.ToString(), item.upgradeLevelNo);

			if (Buy(itemId))
			{
				Manager.Get<AchievementsManager>().NotifyUpgradeBought(carsManager.ConstructUpgradesConfigForCar(carsManager.choosenCarIndex));
			}
		}

		/// <summary>
		/// Too few coins push the coins screen with its no-coins header.
		/// </summary>
		private bool Buy(string itemId)
		{
			if (!Manager.Get<ShopManager>().TryToBuy(itemId))
			{
				var parameter = new AddCoinsStateStartParameter();
				parameter.noCoinsHeader = true;
				Manager.Get<StateMachineManager>().PushState<AddCoinsState>(parameter);
				return false;
			}

			PlayGUISound(GameSound.BUY_SOMETHING);
			SpawnCars();
			return true;
		}

		private void OnPlay()
		{
			Manager.Get<StateMachineManager>().SetState<LoadLevelState>();
		}
	}
}
