/*
 * Moves either a UI element or a 2D rigidbody by the device's tilt reading. Awake caches only the
 * component the chosen mode needs, so action must be set before Awake runs. Update shifts the
 * anchored position, clamped when bounds is assigned, and FixedUpdate pushes the rigidbody.
 */
using UnityEngine;

public class AccelerometerListener : MonoBehaviour
{
	public enum Action
	{
		None,
		Move,
		MoveRigidbody,
	}

	public Action action;

	public float scale = 1;

	[Space(5)]
	public Norvaren.Bounds bounds;

	RectTransform rectTransform;
	Rigidbody2D rigidbody;
	float rigidbodyMultiplier;

	void Awake()
	{
		switch (action)
		{
			case Action.Move:
				rectTransform = GetComponent<RectTransform>();
				break;

			case Action.MoveRigidbody:
				rigidbody = GetComponent<Rigidbody2D>();
				// With fixedDeltaTime 0.02 this is 25, so the fixedDeltaTime factor in FixedUpdate
				// cancels it to a constant 0.5 whatever the physics step.
				rigidbodyMultiplier = 1 / Time.fixedDeltaTime / 2;
				break;
		}
	}

	void Start()
	{
	}

	void Update()
	{
		if (action == Action.Move)
		{
			// The Time.deltaTime * 30 factor makes the step frame-rate independent and tuned to 30
			// fps: at 30 fps it is about 1, at 60 fps about 0.5 per frame.
			Vector2 acceleration = GetAcceleration() * scale * Time.deltaTime * 30;
			Vector2 pos = rectTransform.anchoredPosition + acceleration;
			if (bounds)
				pos = bounds.ClampPos(pos, false);
			rectTransform.anchoredPosition = pos;

		}
	}

	void FixedUpdate()
	{
		if (action == Action.MoveRigidbody)
		{
			Vector2 acceleration = GetAcceleration() * scale * Time.fixedDeltaTime * rigidbodyMultiplier;
			rigidbody.AddForce(acceleration);
		}
	}

	public Vector2 GetAcceleration()
	{
		// Input.acceleration is a Vector3, and the conversion to Vector2 drops z.
		return Input.acceleration;
	}

	public Vector2 GetDesktopAcceleration()
	{
		float speed = 1;
		Vector2 acceleration = new Vector2();

		// Left wins over right, and up over down, when both keys are held. Each axis is -1, 0 or
		// 1, so a diagonal is (1,1), not normalised.
		if (Input.GetKey(KeyCode.LeftArrow)) acceleration.x = -speed;
		else if (Input.GetKey(KeyCode.RightArrow)) acceleration.x = speed;

		if (Input.GetKey(KeyCode.UpArrow)) acceleration.y = speed;
		else if (Input.GetKey(KeyCode.DownArrow)) acceleration.y = -speed;

		return acceleration;
	}
}
