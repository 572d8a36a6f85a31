/*
 * Abstract behaviour tree node: subclasses do one tick in Update and report its result through
 * status, which starts as SUCCESS.
 */
using UnityEngine;

namespace Common.BehaviourTrees
{
    public abstract class Node
    {
        public Status status
        {
            get;
            protected set;
        }

        public Node()
        {
            status = Status.SUCCESS;
        }

        public abstract void Update();
    }
}
