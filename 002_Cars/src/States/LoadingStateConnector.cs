/*
 * Empty connector that LoadingState uses as its UI type; it adds no members.
 */
using UnityEngine;
using GameUI;
using Common.Managers.States.UI;

namespace States
{
	public class LoadingStateConnector : UIConnector
	{

	}
}
