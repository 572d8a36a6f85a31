/*
 * State for the pre-level rules screen. It passes the parameter's parking-place flag to the
 * connector. Play pops this state, and rankings opens the leaderboard of the currently chosen
 * level.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.States;

namespace States
{
    public class DisplayRulesStateStartParameter : StartParameter
    {
        public bool hasMoreThanOneParkingPlace;
    }

    public class DisplayRulesState : ParkingsonUIState<DisplayRulesStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            connector.onPlayButtonClicked = OnPlay;
            connector.onRankingsButtonClicked = OnRankings;

            // The parameter must be a DisplayRulesStateStartParameter; null or any other type
            // leaves relevantParameter null here.
            var relevantParameter = parameter as DisplayRulesStateStartParameter;
            connector.Fill(relevantParameter.hasMoreThanOneParkingPlace);

            // On the first visit, the control settings screen is pushed over this one and the key
            // is stored, so later visits skip it.
            if (!PlayerPrefs.HasKey("controlsSetted"))
            {
                Manager.Get<StateMachineManager>().PushState<ControlSettingsState>(null);
                PlayerPrefs.SetInt("controlsSetted", 1);
            }
        }

        private void OnPlay()
        {
            Manager.Get<StateMachineManager>().PopState();
        }

        private void OnRankings()
        {
            Manager.Get<SocialPlatformManager>().social.ShowRanking(Gameplay.RankingsIdentifiers.RankingIdForLevelNo(Manager.Get<Maps.LevelsManager>().currentChoosedLevelNo));
        }

    }
}
