/*
 * Rotating handle that moves two chains in opposite vertical directions, 0.2 units per degree of
 * rotation dragged so far.
 */
using UnityEngine;

public class Mover041 : RotateDragObject {

	public Element chain1;
	public Element chain2;

	Vector2 startChain1Pos;
	Vector2 startChain2Pos;
	float prevRotation;
	float currentRotationValue;

	void Awake(){
		startChain1Pos = chain1.pos;
		startChain2Pos = chain2.pos;
		prevRotation = rotation;

		onDragEvent.AddListener (OnAction);
	}

	public void OnAction(){
		// DeltaAngle gives the signed shortest step, so crossing 360 to 0 counts as a small turn.
		// For example, turning from 359 to 1 adds 2 degrees, an offset of 0.4.
		float deltaAngle = Mathf.DeltaAngle (prevRotation, rotation);

		currentRotationValue += deltaAngle;

		Vector2 offset = new Vector2 (0f, currentRotationValue * 0.2f);
		chain1.pos = startChain1Pos + offset;
		chain2.pos = startChain2Pos - offset;

		prevRotation = rotation;
	}
}
