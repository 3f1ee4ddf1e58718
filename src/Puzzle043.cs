/*
 * Condition that always reports unsolved, whatever the scene holds.
 */
using UnityEngine;

public class Puzzle043 : ConditionBase {

	public override bool IsTrueCondition(){
		return false;
	}
}
