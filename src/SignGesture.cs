/*
 * Recognizes a polyline drawn while mouse button 0 is held. Samples merge into straight lines, and
 * each sharp bend counts as a turn when the angle between the new line and the previous one fits
 * the expected turn and bends the same way as the first turn. On release, the callback fires only
 * if exactly the expected number of turns was counted, and then all state resets.
 */
using UnityEngine;

internal class SignGesture
{
	public delegate void OnRecognition(bool clockwise);

	private const float FAULT_TOLERANT_LINE_ANGLE = 20f;

	private const float FAULT_TOLERANT_SCREEN_RANGE = 0.02f;

	private const float FAULT_TOLERANT_TURN_RANGE = 0.32f;

	private bool m_BadMode;

	private SignGesture.OnRecognition m_CallbackFunc;

	private int m_CurHitCount;

	private float m_FaultTolerantAngle;

	private float m_FaultTolerantDist;

	private int m_HitCount;

	private int m_LineIdx;

	private Vector3[] m_LineDir = new Vector3[2];

	private Vector3 m_PrevDir = Vector3.zero;

	private Vector3 m_PrevPos = Vector3.zero;

	private float m_PrevPlane;

	private float m_TurnAngle;

	private bool m_TurnMode;

	public SignGesture(int _hitCount, float _turnAngle, SignGesture.OnRecognition _callbackFunc)
	{
		// Counts turns rather than strokes, and stores the change in direction rather than the
		// corner angle. For example, (10, 36) expects 9 turns of 144 degrees with a tolerance of
		// 46.08, so turns of 97.92 to 180 degrees pass.
		this.m_HitCount = _hitCount - 1;
		this.m_TurnAngle = 180f - _turnAngle;
		this.m_CallbackFunc = _callbackFunc;
		this.m_FaultTolerantAngle = this.m_TurnAngle * 0.32f;
		// Set to 2% of the shorter screen side, for example 21.6 pixels at 1080, and fixed when
		// the object is constructed.
		this.m_FaultTolerantDist = Mathf.Min((float)Screen.width, (float)Screen.height) * 0.02f;
	}

	public void Update()
	{
		if (Input.GetMouseButton(0) && !this.m_BadMode)
		{
			Vector3 mousePosition = Input.mousePosition;
			if (this.m_PrevPos == Vector3.zero)
			{
				this.m_PrevPos = mousePosition;
			}
			else
			{
				Vector3 moveDir = mousePosition - this.m_PrevPos;
				float magnitude = moveDir.magnitude;
				// Shorter moves leave m_PrevPos unchanged, so they add up until the total move
				// exceeds the threshold.
				if (magnitude > this.m_FaultTolerantDist)
				{
					moveDir /= magnitude;
					if (this.m_PrevDir == Vector3.zero)
					{
						this.m_PrevDir = moveDir;
					}
					else
					{
						// The clamp keeps rounding error from pushing the value outside Acos's
						// domain, which would make it return NaN.
						float bendAngle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(moveDir, this.m_PrevDir), -1f, 1f)) * 180f / Mathf.PI;
						if (Mathf.Abs(bendAngle) <= 20f)
						{
							if (this.m_TurnMode)
							{
								this.m_TurnMode = false;
								Vector3 prevLineDir = this.m_LineDir[this.m_LineIdx];
								this.m_LineIdx %= 2;
								this.m_LineDir[this.m_LineIdx] = moveDir;
								Vector3 lineDir = this.m_LineDir[this.m_LineIdx];
								float turnAngle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(lineDir, prevLineDir), -1f, 1f)) * 180f / Mathf.PI;
								// With screen y pointing up, a positive z means a clockwise turn
								// from the previous line to this one.
								float z = Vector3.Cross(lineDir, prevLineDir).z;
								if (Mathf.Abs(this.m_TurnAngle - turnAngle) <= this.m_FaultTolerantAngle)
								{
									if (this.m_PrevPlane == 0f)
									{
										this.m_PrevPlane = z;
										this.m_CurHitCount++;
									}
									else if (this.m_PrevPlane * z > 0f)
									{
										// A turn in the opposite direction is neither counted nor
										// treated as a failure.
										this.m_CurHitCount++;
									}
								}
								else
								{
									this.m_CurHitCount = 0;
									// A wrong angle voids the whole stroke until the button is
									// released.
									this.m_BadMode = true;
								}
							}
							Vector3 mergedDir = this.m_LineDir[this.m_LineIdx] + moveDir;
							this.m_LineDir[this.m_LineIdx] = mergedDir.normalized;
						}
						else
						{
							this.m_TurnMode = true;
						}
						this.m_PrevDir = moveDir;
					}
					this.m_PrevPos = mousePosition;
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (this.m_HitCount == this.m_CurHitCount && this.m_CallbackFunc != null)
			{
				this.m_CallbackFunc(this.m_PrevPlane > 0f);
			}
			this.m_PrevPos = Vector3.zero;
			this.m_PrevDir = Vector3.zero;
			this.m_PrevPlane = 0f;
			this.m_LineIdx = 0;
			this.m_CurHitCount = 0;
			this.m_TurnMode = false;
			this.m_BadMode = false;
		}
	}
}
