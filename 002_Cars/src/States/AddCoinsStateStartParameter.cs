using UnityEngine;

namespace States
{
	/// <summary>
	/// Used to set state parameters
	/// </summary>
	public class AddCoinsStateStartParameter : Common.Managers.States.StartParameter
	{
		public bool noCoinsHeader;
	}
}
