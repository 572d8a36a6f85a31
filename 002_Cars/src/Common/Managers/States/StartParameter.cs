/*
 * Empty base class for data passed to State.StartState.
 */
namespace Common.Managers.States
{
	public class StartParameter
	{
		public StartParameter() {}
	}
}
