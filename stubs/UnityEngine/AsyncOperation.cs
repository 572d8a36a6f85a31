// Stand-in for the Unity engine: AsyncOperation, done once the frame loop has finished the work.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
