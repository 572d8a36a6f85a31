/*
 * Base component whose AssertNotNull throws, naming the concrete type, if any passed Unity object
 * reference is null or destroyed.
 */
using UnityEngine;
using System;

namespace Common.Managers.States.UI
{
	public class UIConnector : MonoBehaviour
	{
		protected void AssertNotNull(params UnityEngine.Object[] objects)
		{
			foreach (UnityEngine.Object obj in objects)
			{
				if (obj == null) 
					throw new System.Exception("All params in " + this.GetType() + " has to be filled!");
			}
		}
	}
}
