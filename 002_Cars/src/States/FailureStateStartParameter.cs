/*
 * Data passed to the failure state: level rules, player car, ranking-play flag and loss
 * description.
 */
using UnityEngine;
using UnityEngine.UI;
using GameUI;
using Gameplay;
using Common.Managers;
using Maps;
using Cars;
using Common.Managers.States;

namespace States
{
	public class FailureStateStartParameter : StartParameter
	{
		public Rules rules;
		public Car playerCar;

		public bool rankingPlay;
		public string loseDescription;
	}
    
}
