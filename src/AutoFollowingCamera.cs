/*
 * Orbit camera that keeps a target point (Target's transform applied to TargetOffset) in view from
 * a spot Height above it and Distance out along a yaw of Angle degrees. Update reads touches: one
 * finger drags Height and Angle, and two fingers pinch Distance. Touches that start on a collider
 * hit from the UI camera, or on a TouchEventObstacleLayer object, are ignored until released;
 * Update then steers Angle away from BoundaryLayer geometry. LateUpdate clamps Height and
 * Distance, pulls the eye in to the nearest boundary hit, and moves and aims the camera, smoothed
 * when OpenSmooth is set. Reach snaps the camera into place and is called from Start.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AutoFollowingCamera : MonoBehaviour
{
	public GameObject Target;
	// 摄像机看向 Target 的偏移
	public Vector3 TargetOffset = Vector3.zero;
	/// <summary>
	/// LateUpdate clamps Height and Distance into their Min/Max ranges each frame while
	/// CameraCanMove; Reach does not clamp them.
	/// </summary>
	public float Height = 8f;
	public float MinHeight;
	public float MaxHeight = 10f;
	public float Distance = 12f;
	public float MinDistance;
	public float MaxDistance = 12f;
	/// <summary>
	/// Yaw in degrees around world up. At 0 the eye lies along world +X from the target, and at 90
	/// along -Z.
	/// </summary>
	public float Angle;

	/// <summary>
	/// A vertical drag in pixels times HeightSlideSpeed lowers Height. A horizontal drag is clamped
	/// to plus or minus AngleSlideLimit, then multiplied by AngleSlideSpeed and added to Angle. A
	/// pinch change in screen-normalized distance times DistanceSlideSpeed lowers Distance.
	/// </summary>
	public float HeightSlideSpeed = 0.01f;
	public float AngleSlideLimit = 90f;
	public float AngleSlideSpeed = 0.125f;
	public float DistanceSlideSpeed = 2f;

	/// <summary>
	/// Each frame closes Time.deltaTime * SmoothFactor of the remaining gap; at 60 fps with a
	/// factor of 1 that is about 1.7 percent.
	/// </summary>
	public bool OpenSmooth = true;
	public float SmoothFactor = 1f;	// 值越大，摄像机移动得越快
	/// <summary>
	/// Layers that block the camera; the default ~0 covers every layer.
	/// </summary>
	public LayerMask BoundaryLayer = ~0;

	/// <summary>
	/// A touch whose first scene hit is on one of these layers does not move the camera until it is
	/// released; 0 means no layer blocks.
	/// </summary>
	public LayerMask TouchEventObstacleLayer = 0;
	public bool CanControl = true;
	public bool CameraCanMove = true;
	public bool FixCameraAngle = true;

	/// <summary>
	/// True while input is being ignored, set by a blocked touch start or by control being off; it
	/// is cleared only on a frame with no active touch.
	/// </summary>
	protected bool mIsObstacleTouched = false;
	protected Vector3 mLastMousePosition = Vector3.zero;
	protected Vector2 mLastScreenPos = Vector2.zero;
	/// <summary>
	/// The point the camera looks at, which lags behind the real target while smoothing is on.
	/// </summary>
	protected Vector3 mLastTargetPos = Vector3.zero;
	protected float mSimulateDis = 0f;
	/// <summary>
	/// Screen-normalized finger spacing from the previous pinch frame.
	/// </summary>
	protected float m2PointDistance = 0f;
	protected UIRoot mUIRoot;
	/// <summary>
	/// Set by a single-finger drag during ProcessTouch and read by Update to choose the FixAngle
	/// overload; Update clears the flag at the end of every frame.
	/// </summary>
	protected bool mSingleMoved = false;
	protected float mSingleMoveX = 0f;

	void Start()
	{
		// Needs an object named UI Root with a UIRoot component, whose pixelSizeAdjustment scales
		// drags.
		mUIRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
		Reach();
	}
	/// <summary>
	/// Places the camera at once, without clamping, boundary pull-in or smoothing, and resets
	/// mLastTargetPos so that smoothing starts from the real target. For example, with Angle 90,
	/// Distance 12 and Height 8, the eye sits at the target plus (0, 8, -12).
	/// </summary>
	public void Reach()
	{
		if (!Target) return;
		Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);
		if (CameraCanMove)
		{
			Vector3 playerEye = targetPos + new Vector3(0, Height, 0);
			playerEye = playerEye + Quaternion.Euler(0, Angle, 0) * new Vector3(Distance, 0, 0);
			transform.position = playerEye;
			transform.LookAt(targetPos, Vector3.up);
		}
		else
		{
			transform.LookAt(targetPos, Vector3.up);
		}
		mLastTargetPos = targetPos;
	}
	public void ResetLastTargetPos()
	{
		// Puts the look point one unit ahead of the camera, so smoothing turns from the current
		// view instead of snapping.
		mLastTargetPos = transform.position + transform.forward;
	}
	public float CalcDistanceTargetToBoundary()
	{
		return CalcDistanceTargetToBoundary(Angle);
	}
	/// <summary>
	/// Casts a horizontal ray from the target along the yaw and returns the nearest BoundaryLayer
	/// hit distance, or float.MaxValue when nothing is hit.
	/// </summary>
	public float CalcDistanceTargetToBoundary(float cameraAngle)
	{
		float distance = float.MaxValue;
		Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);
		RaycastHit[] raycastHits = Physics.RaycastAll(targetPos, (Quaternion.Euler(0, cameraAngle, 0) * new Vector3(1, 0, 0)).normalized, float.MaxValue, BoundaryLayer.value);
		if (raycastHits != null && raycastHits.Length > 0)
		{
			// RaycastAll returns hits in no set order, so the loop keeps the smallest distance.
			for (int i = 0, imax = raycastHits.Length; i < imax; i++)
			{
				if (raycastHits[i].distance < distance)
				{
					distance = raycastHits[i].distance;
				}
			}
		}
		return distance;
	}
	//判断障碍物

	void LateUpdate()
	{
		// Runs after Update, so the Angle and Height set by this frame's touches are already
		// applied.
		if (!Target) return;
		Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);
		if (CameraCanMove)
		{
			Height = Mathf.Clamp(Height, MinHeight, MaxHeight);
			Distance = Mathf.Clamp(Distance, MinDistance, MaxDistance);
			Vector3 playerEye = targetPos + new Vector3(0, Height, 0);
			playerEye = playerEye + Quaternion.Euler(0, Angle, 0) * new Vector3(Distance, 0, 0);

			float closetDistance = float.MaxValue;
			Vector3 disDir = playerEye - targetPos;
			// The ray runs from the target toward the wanted eye over the full eye distance, and
			// the eye moves to the nearest hit point so that no boundary sits between camera and
			// target. For example, an eye 14 units out with a wall hit at 5 places the camera on
			// the wall, 5 units from the target.
			RaycastHit[] raycastHits = Physics.RaycastAll(targetPos, disDir.normalized, disDir.magnitude, BoundaryLayer.value);
			if (raycastHits != null && raycastHits.Length > 0)
			{
				for (int i = 0, imax = raycastHits.Length; i < imax; i++)
				{
					if (raycastHits[i].distance < closetDistance)
					{
						closetDistance = raycastHits[i].distance;
						playerEye = raycastHits[i].point;
					}
				}
			}

			transform.position = !OpenSmooth ? playerEye : Vector3.Lerp(transform.position, playerEye, Time.deltaTime * SmoothFactor);
			mLastTargetPos = !OpenSmooth ? targetPos : Vector3.Lerp(mLastTargetPos, targetPos, Time.deltaTime * SmoothFactor);
			transform.LookAt(mLastTargetPos, Vector3.up);
		}
		else
		{
			// The camera stays where it is but still turns toward the (optionally smoothed)
			// target.
			mLastTargetPos = !OpenSmooth ? targetPos : Vector3.Lerp(mLastTargetPos, targetPos, Time.deltaTime * SmoothFactor);
			transform.LookAt(mLastTargetPos, Vector3.up);
		}
	}
	//摄像机位置最终处理

	void Update()
	{
		// Touch handling runs first, so this frame's drag reaches FixAngle. After a drag, FixAngle
		// re-sweeps the dragged step; otherwise it only pushes Angle out of a blocked direction.
		ProcessTouch();

		if (FixCameraAngle && Target && CanControl && CameraCanMove)
		{
			Angle = mSingleMoved ? FixAngle(Angle, mSingleMoveX, 2) : FixAngle(Angle, 2);
		}
		mSingleMoved = false;
	}

	#region Touch
	protected void ProcessTouch()
	{
		if (CanControl && CameraCanMove)
		{
			#region 障碍阻挡检测
			// While blocked, any finger not yet ended or cancelled keeps input ignored; control
			// resumes only once every touch is gone.
			if(mIsObstacleTouched)
			{
				if(Input.touchCount != 0)
				{
					for(int i=0;i<Input.touchCount;i++)
					{
						if(Input.touches[i].phase != TouchPhase.Canceled && Input.touches[i].phase != TouchPhase.Ended)
						{
							return;
						}
					}
				}
				mIsObstacleTouched = false;
			}
			else
			{
				Vector3 touchPos = Vector3.zero;
				bool hasTouch = false;
				// A check starts only from finger 0 in its Began phase.
				if(!hasTouch && Input.touchCount > 0)
				{
					if (Input.touches[0].phase == TouchPhase.Began)
					{
						hasTouch = true;
						touchPos = Input.touches[0].position;
					}
				}

				if(hasTouch)
				{
					Ray ray = UICamera.mainCamera.ScreenPointToRay(touchPos);
					// A UI camera ray that hits any collider counts as touching UI. Otherwise the
					// scene camera's ray tests the hit object's layer against
					// TouchEventObstacleLayer.
					mIsObstacleTouched = Physics.Raycast(ray);
					if(!mIsObstacleTouched)
					{
						ray = GetComponent<Camera>().ScreenPointToRay(touchPos);
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit))
						{
							// Shift binds tighter than &, so this tests bit 1 << layer; for
							// example, layer 9 is blocked when the mask contains 512.
							mIsObstacleTouched = (1 << hit.transform.gameObject.layer & TouchEventObstacleLayer.value) > 0;
						}
					}
					if(mIsObstacleTouched)
					{
						return;
					}
				}
			}
			#endregion
			// With three or more fingers nothing happens.
			if (Input.touchCount == 2)
			{
				#region 缩放
				Touch inTouch = Input.touches[0];
				Touch outTouch = Input.touches[1];
				bool inTouchIsEnd = inTouch.phase == TouchPhase.Canceled || inTouch.phase == TouchPhase.Ended;
				bool outTouchIsEnd = outTouch.phase == TouchPhase.Canceled || outTouch.phase == TouchPhase.Ended;
				if (inTouchIsEnd || outTouchIsEnd)
				{
					// When one finger lifts, the finger still down becomes mLastScreenPos, so a
					// following one-finger drag continues from it without a jump.
					OnDoubleTouchEnd(!inTouchIsEnd ? inTouch.position : outTouch.position, 0f);
				}
				else if(inTouch.phase == TouchPhase.Began || outTouch.phase == TouchPhase.Began)
				{
					// Dividing by screen size makes the pinch distance resolution-independent, at
					// most about 1.41 for opposite corners.
					Vector2 _inPos = new Vector2(inTouch.position.x / Screen.width, inTouch.position.y / Screen.height);
					Vector2 _outPos = new Vector2(outTouch.position.x / Screen.width, outTouch.position.y / Screen.height);
					OnDoubleTouchBegin((inTouch.position + outTouch.position) / 2f, (_inPos - _outPos).magnitude);
				}
				else if(inTouch.phase == TouchPhase.Moved || outTouch.phase == TouchPhase.Moved)
				{
					Vector2 _inPos = new Vector2(inTouch.position.x / Screen.width, inTouch.position.y / Screen.height);
					Vector2 _outPos = new Vector2(outTouch.position.x / Screen.width, outTouch.position.y / Screen.height);
					OnDoubleMoving((_inPos - _outPos).magnitude);
				}
				#endregion
			}
			else if (Input.touchCount == 1)
			{
				#region 摄像机平移
				Touch touch = Input.touches[0];
				if (touch.phase == TouchPhase.Moved)
				{
					OnSingleMoving(touch.position);
				}
				else if (touch.phase == TouchPhase.Began)
				{
					OnSingleTouchBegin(touch.position);
				}
				else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
				{
					OnSingleTouchEnd(touch.position);
				}
				#endregion
			}
		}
		else
		{
			mIsObstacleTouched = true;
		}
	}
	// automatic调整相机视角
	protected float FixAngle(float angle, float moveX, int threshold = 2)
	{
		// Undoes the drag and sweeps from the pre-drag angle toward it in threshold steps,
		// stopping one step before the first blocked direction. For example, with moveX 5 and
		// threshold 2 it tests +2 and +4, and once the step reaches 6 (past 5) it tests +5, taking
		// +5 if that is clear and +4 if not.
		angle -= moveX;
		Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);
		Vector3 eyeBase = targetPos + new Vector3(0, Height, 0);
		Vector3 playerEye = eyeBase + Quaternion.Euler(0, angle, 0) * new Vector3(Distance, 0, 0);
		Vector3 raycastDir = (playerEye - targetPos).normalized;
		// If the pre-drag angle is already blocked, the sweep is skipped and the other overload
		// pushes the angle out.
		if (Physics.Raycast(targetPos, raycastDir, Distance, BoundaryLayer.value))
		{
			angle = FixAngle(angle, threshold);
		}
		else
		{
			float dir = moveX <= 0 ? -threshold : threshold;
			float add = 0f;
			for (int i = 0; i < 360; i++)
			{
				add += dir;
				if (Mathf.Abs(add) > Mathf.Abs(moveX))
				{
					playerEye = eyeBase + Quaternion.Euler(0, angle + moveX, 0) * new Vector3(Distance, 0, 0);
					if (Physics.Raycast(targetPos, (playerEye - targetPos).normalized, Distance, BoundaryLayer.value))
					{
						angle += add - dir;
					}
					else
					{
						angle += moveX;
					}
					break;
				}
				playerEye = eyeBase + Quaternion.Euler(0, angle + add, 0) * new Vector3(Distance, 0, 0);
				if (Physics.Raycast(targetPos, (playerEye - targetPos).normalized, Distance, BoundaryLayer.value))
				{
					angle += add - dir;
					break;
				}
			}
		}
		return angle;
	}
	// 相机与障碍之间的角修正
	protected float FixAngle(float angle, int threshold = 2)
	{
		// If the ray toward the eye hits BoundaryLayer within Distance, turns the angle in
		// threshold steps until a direction is clear. The turn's sign comes from
		// WJUtils.CalcIncludedAngle of the reversed ray and the hit normal. After 360 steps
		// without a clear direction, the input angle is returned unchanged.
		Vector3 targetPos = Target.transform.localToWorldMatrix.MultiplyPoint(TargetOffset);
		Vector3 playerEye = targetPos + new Vector3(0, Height, 0);
		playerEye = playerEye + Quaternion.Euler(0, angle, 0) * new Vector3(Distance, 0, 0);
		Vector3 raycastDir = (playerEye - targetPos).normalized;
		RaycastHit hitInfo;
		if (Physics.Raycast(targetPos, raycastDir, out hitInfo, Distance, BoundaryLayer.value))
		{
			float dir = WJUtils.CalcIncludedAngle(-raycastDir, hitInfo.normal) <= 0 ? -threshold : threshold;
			float newAngle = angle;
			for (int i = 0; i < 360; i++)
			{
				newAngle += dir;
				playerEye = targetPos + new Vector3(0, Height, 0);
				playerEye = playerEye + Quaternion.Euler(0, newAngle, 0) * new Vector3(Distance, 0, 0);
				if (!Physics.Raycast(targetPos, (playerEye - targetPos).normalized, Distance, BoundaryLayer.value))
				{
					angle = newAngle;
					break;
				}
			}
		}
		return angle;
	}
	// 单指按压事件
	protected void OnSingleTouchBegin(Vector2 posInScreen)
	{
		mLastScreenPos = posInScreen;
	}
	// 单指移动事件
	protected void OnSingleMoving(Vector2 posInScreen)
	{
		// The screen delta is scaled by UIRoot.pixelSizeAdjustment. For example, 40 px right and
		// 100 px up with an adjustment of 1 and the default speeds lower Height by 1 and raise
		// Angle by 5.
		Vector2 dPosInScreen = (posInScreen - mLastScreenPos) * mUIRoot.pixelSizeAdjustment;
		dPosInScreen.y = dPosInScreen.y * HeightSlideSpeed;
		dPosInScreen.x = Mathf.Clamp(dPosInScreen.x, -AngleSlideLimit, AngleSlideLimit);
		dPosInScreen.x = dPosInScreen.x * AngleSlideSpeed;

		Height -= dPosInScreen.y;
		Angle += dPosInScreen.x;

		mLastScreenPos = posInScreen;
		mSingleMoved = true;
		// Records the degrees added to Angle, which FixAngle in Update undoes and sweeps again.
		mSingleMoveX = dPosInScreen.x;
	}
	// 单指按压结束事件
	protected void OnSingleTouchEnd(Vector2 posInScreen)
	{

	}
	// 双指按压事件
	protected void OnDoubleTouchBegin(Vector2 focusInScreen, float d)
	{
		m2PointDistance = d;

	}
	// 双指移动事件
	protected void OnDoubleMoving(float d)
	{
		// Spreading the fingers raises d, so Distance falls and the camera moves in. For example,
		// going from 0.3 to 0.4 with DistanceSlideSpeed 2 lowers Distance by 0.2.
		Distance -= (d - m2PointDistance) * DistanceSlideSpeed;
		m2PointDistance = d;
	}
	// 双指按压结束事件
	protected void OnDoubleTouchEnd(Vector2 focusInScreen, float d)
    {
		mLastScreenPos = focusInScreen;
	}
	#endregion

}
