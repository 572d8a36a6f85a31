using UnityEngine;
using UnityEngine.UI;
using GameUI;
using GameUI.Tutorial;
using Gameplay;
using Utils;
using Common.Managers;
using Common.Managers.Analytics;
using Maps;
using Cars;
using Common.Managers.States;

namespace States
{
	public class FailureStateStartParameter : global::Common.Managers.States.StartParameter
	{
		public Rules rules;
		public Car playerCar;

		public bool rankingPlay;
		public string loseDescription;
	}
    
}
