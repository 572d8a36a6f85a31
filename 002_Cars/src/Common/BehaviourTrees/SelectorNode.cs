/*
 * Each tick tries the children from the first and stops at the first one that does not fail,
 * copying its SUCCESS or RUNNING. With no children, or when every child fails, the result is
 * FAILURE.
 */
namespace Common.BehaviourTrees
{
    public class SelectorNode : CompositeNode
    {
        public SelectorNode(params Node[] nodes) : base(nodes) { }

        public override void Update()
        {
            for (int i = 0; i < children.Count; i++)
            {
                Node n = children[i];
                n.Update();
                if (n.status != Status.FAILURE)
                {
                    status = n.status;
                    return;
                }
            }
            status = Status.FAILURE;
        }
    }
}
