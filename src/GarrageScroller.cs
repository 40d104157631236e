/*
 * Turns a horizontal ScrollRect into a snapping car carousel. Each frame the ScrollRect's
 * normalized position is mirrored onto mList at -position × max_x_post, while a line cast from
 * carRayOrigin picks the car collider in the center, enlarges it, shrinks the previous one and
 * reports its id to GarrageController.UpdateUI. After a drag ends and velocity drops below
 * maxScrollVelocity, a tween snaps the position to the centered car. GoToCurrentCar runs first:
 * until its snap completes, isFirstTime keeps Update idle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GarrageScroller : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
	public GarrageController garrageController;

	public Transform listParent;
	public Transform carRayOrigin;
	public Transform mList;
	public RectTransform dragListSize;
	public ScrollRect mScroll;

	[Tooltip ("max scroll post = (list_total -1) * lastXpost")]
	public float max_x_post;
	public float maxScrollVelocity;
	public Ease snapEase;
	public LayerMask targetMask;
	public Collider centerCar;
	/// <summary>
	/// Scale for the centered car; the previously centered one tweens back to 1.
	/// </summary>
	private float targetScaleUp = 1.5f;

	private string currentCarId;
	public float currentScrollVelocity;

	public float scrollPost;
	public float newX;
	/// <summary>
	/// Tweened value: SnapTo animates it and UpdateScrollPost copies it into the ScrollRect.
	/// </summary>
	public float newScrollPost;

	private Tween snappingTween;
	private Tween scrollTween;

	/// <summary>
	/// Set after a drag ends or by GoToCurrentCar; SnapTo clears it, so one snap runs per release.
	/// </summary>
	public bool isCanSnap;
	/// <summary>
	/// Keeps Update idle until the first snap has completed.
	/// </summary>
	public bool isFirstTime = true;

	Vector3 rayEnd;
	RaycastHit hit;


	void Start ()
	{
		// The cast runs from carRayOrigin to the same x and y at world depth 5.
		rayEnd = carRayOrigin.position;
		rayEnd.z = 5;
	}

	void OnEnable ()
	{
		FC_Event.OnHandleUI_ScreenTransition_ShowE += HandleOnHandleUI_ScreenTransition_ShowE;
	}

	void OnDisable ()
	{
		FC_Event.OnHandleUI_ScreenTransition_ShowE -= HandleOnHandleUI_ScreenTransition_ShowE;
		// Resets scroll and list to the start so the next enable begins at position 0.
		mScroll.horizontalNormalizedPosition = 0;
		newScrollPost = 0;

		mList.transform.localPosition = Vector3.zero;
	}

	void HandleOnHandleUI_ScreenTransition_ShowE ()
	{
		// A screen transition stops any running snap; the flags are left unchanged.
		if (snappingTween != null && snappingTween.IsActive ()) {
			snappingTween.Kill (false);
		}
	}

	public void GoToCurrentCar ()
	{
		isCanSnap = true;
		isFirstTime = true;

		// Zeroing first makes the snap start from 0, since SnapTo tweens from newScrollPost.
		mScroll.horizontalNormalizedPosition = 0;
		newScrollPost = 0;
		mList.transform.localPosition = Vector3.zero;

		var equipCarLocalPost = listParent.FindChild (PlayerProgress.Instance.progressData.CurrentCarID).localPosition;
		Debug.Log (PlayerProgress.Instance.progressData.CurrentCarID + " equipCarLocalPost "+ equipCarLocalPost);
		// The second argument is the animation time, so the snap lasts as many seconds as its
		// target value: target 0.5 takes 0.5 s, and target 0 completes at once.
		SnapTo (equipCarLocalPost.x / max_x_post, equipCarLocalPost.x / max_x_post);
	}

	public void SetDragSize ()
	{
		// Width is 350 per available car with height 600; 8 cars give a 2800 × 600 drag area.
		var car_count = PlayerProgress.Instance.AvailableCars.Count;
		var post_step = 350; // default post X per obj
		dragListSize.sizeDelta = new Vector2 (car_count * post_step, 600);
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		// Stops any snap so the tween does not fight the finger.
		isCanSnap = false;

		if (snappingTween != null && snappingTween.IsActive ()) {
			snappingTween.Kill (false);
		}
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		isCanSnap = true;
	}

	void Update ()
	{
		if (!isFirstTime) {
			HandleMainSelectedCar ();
			HandleCarListPost ();

			// While velocity is at or above maxScrollVelocity nothing snaps; the first slower
			// frame snaps to the centered car, and SnapTo then clears isCanSnap.
			if (isCanSnap) {
				currentScrollVelocity = mScroll.velocity.magnitude;

				if (currentScrollVelocity < maxScrollVelocity) {
					newScrollPost = mScroll.horizontalNormalizedPosition;
					SnapTo (centerCar.transform.localPosition.x / max_x_post);
				}
			}
		}
	}

	void HandleCarListPost ()
	{
		scrollPost = mScroll.horizontalNormalizedPosition;
		// Example: normalized 0.5 with max_x_post 1050 moves the list to x = -525.
		newX = -scrollPost * max_x_post;
		mList.transform.localPosition = new Vector3 (newX, 0, 0);
	}

	void HandleMainSelectedCar ()
	{
		Debug.DrawLine (carRayOrigin.position, rayEnd, Color.green);
		if (Physics.Linecast (carRayOrigin.position, rayEnd, out hit, targetMask)) {
			// Only a change of centered collider tweens scales and refreshes the UI, so UpdateUI
			// runs once per new car rather than every frame.
			if (hit.collider != centerCar) {
				if (centerCar) {
					centerCar.transform.DOScale (Vector3.one, 0.2f);
				}

                centerCar = hit.collider;

                // These named cars get scale 2.5 instead of targetScaleUp.
                if (centerCar.name == "Car_070" || centerCar.name == "Car_071" || centerCar.name == "Car_072")
                {
                    centerCar.transform.DOScale(new Vector3(2.5f, 2.5f, 2.5f), 0.2f);
                }
                else
                {
                    centerCar.transform.DOScale(new Vector3(targetScaleUp, targetScaleUp, targetScaleUp), 0.2f);
                }
				// The hit collider needs an FC_PlayerCarMeshCreator to supply its car id.
				currentCarId = centerCar.GetComponent<FC_PlayerCarMeshCreator> ().currentCarID;
				garrageController.UpdateUI (currentCarId);
			}
		}
	}

	void SnapTo (float newPost, float snapAnimTime = 0.3f)
	{
		// Later calls do nothing until a drag end or GoToCurrentCar sets isCanSnap again.
		if (!isCanSnap)
			return;
		
		isCanSnap = false;

		if (snappingTween != null && snappingTween.IsActive ()) {
			snappingTween.Kill (false);
		}

		snappingTween = DOTween.To (() => newScrollPost, x => newScrollPost = x, newPost, snapAnimTime)
			.SetEase (snapEase)
			.OnUpdate (UpdateScrollPost)
			.OnComplete (ResetSnap);
	}

	void UpdateScrollPost ()
	{
		mScroll.horizontalNormalizedPosition = newScrollPost;
		HandleCarListPost ();
	}

	/// <summary>
	/// After any snap, snapping stays off until the next drag ends, and the first completed snap
	/// lets Update run.
	/// </summary>
	void ResetSnap ()
	{
		isCanSnap = false;
		isFirstTime = false;
	}
}
