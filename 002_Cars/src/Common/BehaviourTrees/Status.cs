/*
 * Outcome of a behaviour tree node: succeeded, failed or still running.
 */
namespace Common.BehaviourTrees
{
	public enum Status
	{
		SUCCESS,
		FAILURE,
		RUNNING
	}
}
