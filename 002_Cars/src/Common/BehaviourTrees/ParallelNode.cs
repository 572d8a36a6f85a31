namespace Common.BehaviourTrees
{
    public class ParallelNode : CompositeNode
    {
        public ParallelNode(params Node[] nodes) : base(nodes) { }

        /// <summary>
        /// Every child is updated on each tick. The result is SUCCESS only if every child reported
        /// SUCCESS, and with no children it is SUCCESS.
        /// </summary>
        public override void Update()
        {
            bool allSuccess = true;

            for (int i = 0; i < children.Count; i++)
            {
                Node n = children[i];
                n.Update();
                if (n.status != Status.SUCCESS)
                {
                    allSuccess = false;
                }
            }

            status = allSuccess ? Status.SUCCESS : Status.FAILURE;
        }
    }
}
