/*
 * Rotating ring that can carry the ball. Starting a drag takes the ball as a child when it lies
 * within radius. Releasing snaps the ring to the nearest 90 degrees, then returns the ball to the
 * ring's parent and restores touch. Pressing the ring cancels any ball drag and stops its physics.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Ring043 : RotateDragObject, IPointerDownHandler, IPointerUpHandler {

	public Ball043 ball;
	[Tooltip("In World points")]
	public float radius;

	public bool isBallIsChild;
	public bool isContainsBall;
	bool isDragStarted;

	void Awake(){
		onBeginDragEvent.AddListener (() => {
			ball.touchable = false;
			ball.BreakDragging ();
			isDragStarted = true;
			CheckBall();
		});

		onEndDragEvent.AddListener (() => {
			// Rounds to the nearest quarter turn: 130 gives 175/90 = 1, which is 90 degrees, and
			// 140 gives 185/90 = 2, which is 180 degrees.
			float angle = ((int)(rotation + 45f) / 90) * 90;

			SetBackupTouchable(false);

			rect.DOLocalRotate (new Vector3 (0f, 0f, angle), 0.3f).SetEase (Ease.OutSine).OnComplete(OnCompleteTweenEvent);
		});
	}

	void CheckBall(){
		isContainsBall = Vector2.Distance (worldPos, ball.worldPos) < radius;

		if (isContainsBall && !isBallIsChild) {
			isBallIsChild = true;

			// SetParent keeps the ball's world position by default, so the ball then turns with
			// the ring from where it was.
			ball.rect.SetParent (transform);
		}
	}

	void OnCompleteTweenEvent(){
		touchable = true;
		ball.touchable = true;
		
		if (isBallIsChild) {
			isBallIsChild = false;
			ball.rect.SetParent (transform.parent);
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		ball.BreakDragging ();
		ball.DisablePhysic ();
		ball.touchable = false;
	}

	public void OnPointerUp(PointerEventData eventData) {
		// A tap without a drag gives touch back to the ball at once. After a drag, touch returns
		// only when the snap tween ends.
		if (!isDragStarted) {
			ball.touchable = true;
			return;
		}

		isDragStarted = false;
	}

	public void Update(){
		if (isBallIsChild) {
			// Keeps a carried ball upright while the ring turns it.
			ball.transform.rotation = Quaternion.identity;
		}
	}
}
