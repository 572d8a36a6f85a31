/*
 * Each tick updates the children from the first and stops at the first one that does not succeed,
 * taking its status. The result is SUCCESS only when all children succeed or there are none.
 */
namespace Common.BehaviourTrees
{
    public class SequenceNode : CompositeNode
    {
        public SequenceNode(params Node[] nodes) : base(nodes) { }

        public override void Update()
        {
            for (int i = 0; i < children.Count; i++)
            {
                Node n = children[i];
                n.Update();
                if (n.status != Status.SUCCESS)
                {
                    status = n.status;
                    return;
                }
            }
            status = Status.SUCCESS;
        }
    }
}
