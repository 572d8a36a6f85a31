/*
 * Holds an array of pattern sprites assigned in the inspector, and Init does nothing.
 */
using UnityEngine;
using Common.Managers;

public class PatternsManager : Manager {

	public Sprite[] patternSprites;


	public override void Init()
	{
	}
}
