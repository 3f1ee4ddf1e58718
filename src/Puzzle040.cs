/*
 * Condition that never reports solved; Awake is empty.
 */
using UnityEngine;

public class Puzzle040 : ConditionBase {

	void Awake(){
	}

	public override bool IsTrueCondition(){
		return false;
	}
}
