/*
 * Base class for behaviour tree nodes that own an ordered child list. Children can be given at
 * construction or appended later, and subclasses tick them in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.BehaviourTrees
{
    public abstract class CompositeNode : Node
    {
        protected List<Node> children = new List<Node>();

        public CompositeNode(params Node[] nodes)
        {
            foreach (Node n in nodes)
            {
                children.Add(n);
            }
        }

        public void Add(params Node[] nodes)
        {
            foreach (Node n in nodes)
            {
                children.Add(n);
            }
        }
    }
}
