/*
 * Runs its children one after another without end. Each Update ticks only the current child and
 * moves on once that child stops RUNNING, wrapping back to the first.
 */
namespace Common.BehaviourTrees
{
    public class LoopNode : CompositeNode
    {
        private int currentNodeIndex = 0;

        public LoopNode(params Node[] nodes) : base(nodes)
        {
            status = Status.RUNNING;
        }

        public override void Update()
        {
            // The index reaches Count after the last child finishes and is reset on the next tick.
            if (currentNodeIndex == children.Count)
            {
                currentNodeIndex = 0;
            }

            Node n = children[currentNodeIndex];
            n.Update();
            if (n.status != Status.RUNNING)
            {
                currentNodeIndex++;
            }
        }
    }
}
