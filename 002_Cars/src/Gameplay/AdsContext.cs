/*
 * Maps a state object to an ads context and to a lowercase string id. StateToStringId chains the
 * two conversions, so a ChooseLevelState yields "chooselevel".
 */
using Common.Managers.States;

namespace Gameplay 
{
    public class AdsContext
    {

        public enum ContextType
        {
            UNDEFINED,
            CHOOSELEVEL,
            DISPLAYRULES,
            FAILURE,
            GAMEPLAY,
            PAUSE,
            SUCCESS,
            TITLE,
            GARAGE
        }

        /// <summary>
        /// Compares the exact runtime type, so a subclass of a listed state, or any unlisted state,
        /// returns UNDEFINED. A null state throws when GetType is called on it.
        /// </summary>
        public static ContextType StateToContextType(State state)
        {
            if (state.GetType () == typeof(States.ChooseLevelState)) 
            {
                return ContextType.CHOOSELEVEL;
            }
            if (state.GetType () == typeof(States.DisplayRulesState)) 
            {
                return ContextType.DISPLAYRULES;
            }
            if (state.GetType () == typeof(States.FailureState)) 
            {
                return ContextType.FAILURE;
            }
            if (state.GetType () == typeof(States.GameplayState)) 
            {
                return ContextType.GAMEPLAY;
            }
            if (state.GetType () == typeof(States.PauseState)) 
            {
                return ContextType.PAUSE;
            }
            if (state.GetType () == typeof(States.SuccessState)) 
            {
                return ContextType.SUCCESS;
            }
            if (state.GetType () == typeof(States.GarageState)) 
            {
                return ContextType.GARAGE;
            }
            if (state.GetType () == typeof(States.TitleState))
            {
                return ContextType.TITLE;
            }

            return ContextType.UNDEFINED;
        }

        /// <summary>
        /// The id is the enum member name lowercased with the invariant culture, so UNDEFINED
        /// becomes "undefined". Renaming an enum member changes its id.
        /// </summary>
        public static string ContextTypeToStringId(ContextType contextType)
        {
            return contextType.ToString().ToLowerInvariant();
        }

        public static string StateToStringId(State state)
        {
            ContextType contextType = StateToContextType (state);
            return ContextTypeToStringId (contextType);
        }

    }
}
