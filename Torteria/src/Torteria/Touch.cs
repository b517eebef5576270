/*
 * Turns left-mouse input into one shared InputState each frame. Update runs UpdateModern or
 * UpdateClassic by CurTouchMode, which starts as MODERN because that is the enum's zero value.
 * Each mode rewrites curState from the button's down, held and up edges, and compares drag
 * distance with a threshold scaled to the screen size. GetDragAngle and GetDragDir turn the vector
 * between dragStartPos and the pointer into one of four directions. Callers read CurrentState and
 * the Is* properties, which reflect only the latest Update, so click and release states last a
 * single frame.
 */
using UnityEngine;
namespace Torteria
{
	public class Touch : Singleton<Touch>
	{
		public enum TouchMode
		{
			MODERN,
			CLASSIC,
		}

		/// <summary>
		/// A press counts as the second of a pair when it starts less than 0.25 s after the
		/// recorded press. For example, presses at 1.00 s and 1.20 s pair, but presses at 1.00 s
		/// and 1.30 s do not.
		/// </summary>
		const float DB_CLICK_TIME = 0.25f;
		/// <summary>
		/// The threshold is the shorter screen side times 0.03, so a 1920x1080 screen gives 1080 *
		/// 0.03 = 32.4 pixels.
		/// </summary>
		const float DRAG_DISTANCE_RATE = 0.03f;	// 특정 길이가 넘어가면 드래그가 발동한다.

		/// <summary>
		/// Earliest time dragStartPos may next be moved to the pointer; each move sets it 0.1 s
		/// ahead, so without a direction change the anchor moves about ten times a second at most.
		/// </summary>
		float startPosUpdateTime = 0;	// update start pos for dragging.

		/// <summary>
		/// In modern mode a press held 0.13 s past its start without passing the drag threshold
		/// becomes PUSHED_LEFT.
		/// </summary>
		const float PUSHED_TIME = 0.13f;	//Modern Mode.
		float clickStartTime = 0f;			//Modern Mode.

		InputState curState = new InputState();
		InputState lastLeftClick = new InputState();

		DragSensitive dragSens = new DragSensitive();
		public DragSensitive DragSens { get { return dragSens; } }
		public bool IsKeyBlock { get; set; }
		public TouchMode CurTouchMode { get; set; }

		private void Update()
		{
			switch(CurTouchMode)
			{
				case TouchMode.CLASSIC:
					UpdateClassic();
					break;

				case TouchMode.MODERN:
					UpdateModern();
					break;
			}
		}

		private void UpdateModern()
		{
			if (Input.GetMouseButtonDown(0) == true)		// LEFT click start or DBCLICK starts.
			{
				// Records the press time for PUSHED_TIME. In this mode a press within
				// DB_CLICK_TIME still reports CLICK_LEFT. That branch differs only in zeroing
				// lastLeftClick, so a third quick press opens a new window instead of pairing
				// again.
				clickStartTime = Time.time;
				// 누른 시점의 스크린 좌표.
				if (lastLeftClick.eventTime + DB_CLICK_TIME > Time.time)
				{
					curState.Reset();
					curState.state = InputState.STATE.CLICK_LEFT;
					curState.eventTime = Time.time;
					// pos flips y to a top-left origin (mouse y 100 on a 1080-high screen gives
					// 980), while originPos and dragStartPos keep Unity's bottom-left screen
					// coordinates.
					curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
					curState.originPos = Input.mousePosition;
					curState.dragStartPos = Input.mousePosition;
					lastLeftClick.eventTime = 0;
				}
				else
				{
					curState.Reset();
					curState.state = InputState.STATE.CLICK_LEFT;
					curState.eventTime = Time.time;
					curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
					curState.originPos = Input.mousePosition;
					curState.dragStartPos = Input.mousePosition;
					lastLeftClick.eventTime = Time.time;
				}
			}
			else if (Input.GetMouseButton(0) == true)		// LEFT holding or LEFT dragging.
			{
				// CLICK_LEFT lasts only for the press frame, and an undecided hold falls back to
				// NONE, so both states mean the press is not yet a drag or a push.
				if (curState.state == InputState.STATE.CLICK_LEFT || curState.state == InputState.STATE.NONE)
				{
					float distance = Vector3.Distance(curState.originPos, Input.mousePosition);
					if (distance > Mathf.Min(Screen.width, Screen.height) * DRAG_DISTANCE_RATE)
					{
						curState.dragCount++;
						// dragAvgSpeed is the summed seconds between drag updates divided by
						// dragCount, so it is a mean interval: gaps of 0.02 s and 0.04 s give
						// 0.03.
						curState.dragAccSpeed += Time.time - curState.eventTime;
						curState.dragAvgSpeed = (float)(curState.dragAccSpeed / curState.dragCount);
						curState.state = InputState.STATE.DRAG_LEFT;
						curState.eventTime = Time.time;
						// X grows as the pointer moves right, and Y grows as it moves down,
						// because Unity screen y increases upward. Moving originPos afterwards
						// makes the next frame measure only its own step.
						curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
						curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
						curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
						curState.originPos = Input.mousePosition;

						// The direction is recomputed only past 70% of the threshold from
						// dragStartPos, for example 32.4 * 0.7 = 22.68 pixels, so jitter near the
						// anchor keeps the old direction.
						if (Vector3.Distance(curState.originPos, curState.dragStartPos) > Mathf.Min(Screen.width, Screen.height) * DRAG_DISTANCE_RATE * 0.7f)
						{
							float dragAngle = GetDragAngle(curState);
							InputState.DRAG_DIRECTION currentDir = GetDragDir(dragAngle);
							// When the direction changes, the anchor moves to the pointer, so the
							// next reading measures the new stroke alone.
							if (curState.dragDir != currentDir)
							{
								curState.dragStartPos = Input.mousePosition;
							}
							if (startPosUpdateTime < Time.time)
							{
								curState.dragStartPos = Input.mousePosition;
								startPosUpdateTime = Time.time + 0.1f;
							}
							curState.dragDir = currentDir;
						}
					}
					else if (clickStartTime + PUSHED_TIME <= Time.time)
					{
						curState.state = InputState.STATE.PUSHED_LEFT;
						curState.eventTime = Time.time;
						curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
						curState.originPos = Input.mousePosition;
					}
					else
					{
						curState.state = InputState.STATE.NONE;
					}
				}

				// This block also runs in the frame the push begins, when the distance is 0
				// because originPos was just set. A push becomes a drag past 3% of the screen
				// height rather than of the shorter side, and it starts with direction DOWN.
				if (curState.state == InputState.STATE.PUSHED_LEFT)
				{
					float distance = Vector3.Distance(curState.originPos, Input.mousePosition);
					if (distance > Screen.height * DRAG_DISTANCE_RATE)	// 자동으로 전이 되는 드래그.
					{
						curState.dragCount++;
						curState.dragAccSpeed += Time.time - curState.eventTime;
						curState.dragAvgSpeed = (float)(curState.dragAccSpeed / curState.dragCount);
						curState.state = InputState.STATE.DRAG_LEFT;
						curState.eventTime = Time.time;
						curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
						curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
						curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
						curState.originPos = Input.mousePosition;
						curState.dragDir = InputState.DRAG_DIRECTION.DOWN;
					}
				}

				// This block also runs in the frame a drag starts, where originPos already equals
				// the pointer, so the else branch resets the distances to 0. Unity's Vector3
				// inequality is approximate, so sub-pixel moves count as no movement.
				if (curState.state == InputState.STATE.DRAG_LEFT)
				{
					if (curState.originPos != Input.mousePosition)
					{
						curState.dragCount++;
						curState.dragAccSpeed += Time.time - curState.eventTime;
						curState.dragAvgSpeed = (float)(curState.dragAccSpeed / curState.dragCount);
						curState.eventTime = Time.time;
						curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
						curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
						curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
						curState.originPos = Input.mousePosition;

						if (Vector3.Distance(curState.originPos, curState.dragStartPos) > Mathf.Min(Screen.width, Screen.height) * DRAG_DISTANCE_RATE * 0.7f)
						{
							float dragAngle = GetDragAngle(curState);
							InputState.DRAG_DIRECTION currentDir = GetDragDir(dragAngle);
							if (curState.dragDir != currentDir)
							{
								curState.dragStartPos = Input.mousePosition;
							}
							if (startPosUpdateTime < Time.time)
							{
								curState.dragStartPos = Input.mousePosition;
								startPosUpdateTime = Time.time + 0.1f;
							}
							curState.dragDir = currentDir;
							// After a direction refresh the frame reports zero distance. Nonzero
							// distances therefore appear only on moving frames still within 70% of
							// the threshold from dragStartPos.
							curState.dragDistanceX = 0;
							curState.dragDistanceY = 0;
						}
					}
					else
					{
						curState.dragDistanceX = 0;
						curState.dragDistanceY = 0;	// Hold 상태 동안에는 0,0이다.
					}
				}
			}
			else if (Input.GetMouseButtonUp(0) == true)		// LEFT up.
			{
				if (curState.state == InputState.STATE.DRAG_LEFT)
				{
					curState.originPos = Input.mousePosition;
					float dragAngle = GetDragAngle(curState);
					curState.state = InputState.STATE.DRAG_RELEASE_LEFT;
					curState.dragDir = GetDragDir(dragAngle);
				}
				else if (curState.state == InputState.STATE.PUSHED_LEFT)
				{
					curState.state = InputState.STATE.PUSHED_RELEASE_LEFT;
				}
				else
				{
					curState.state = InputState.STATE.RELEASE_LEFT;
				}

				curState.eventTime = Time.time;
				curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				curState.originPos = Input.mousePosition;
			}
			else
			{
				curState.state = InputState.STATE.NONE;
			}

			curState.dragWeight = dragSens.GetDragWeight();
		}

		
		/// <summary>
		/// In classic mode a quick second press reports DBCLICK_LEFT, and the next held frame
		/// becomes PUSHED_LEFT with no delay. A drag needs 3% of the screen height from the push
		/// point. dragStartPos stays at the press point, so every direction covers the whole
		/// stroke, and releasing a push reports plain RELEASE_LEFT.
		/// </summary>
		private void UpdateClassic()
		{
			if (Input.GetMouseButtonDown(0) == true)
			{
				// 누른 시점의 스크린 좌표.
				if (lastLeftClick.eventTime + DB_CLICK_TIME > Time.time)
				{
					curState.Reset();
					curState.state = InputState.STATE.DBCLICK_LEFT;
					curState.eventTime = Time.time;
					curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
					curState.originPos = Input.mousePosition;
					curState.dragStartPos = Input.mousePosition;
					lastLeftClick.eventTime = 0;
				}
				else
				{
					curState.Reset();
					curState.state = InputState.STATE.CLICK_LEFT;
					curState.eventTime = Time.time;
					curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
					curState.originPos = Input.mousePosition;
					curState.dragStartPos = Input.mousePosition;
					lastLeftClick.eventTime = Time.time;
				}
			}
			else if (Input.GetMouseButton(0) == true)		// left 드래그.
			{
				if (curState.state == InputState.STATE.PUSHED_LEFT)
				{
					float distance = Vector3.Distance(curState.originPos, Input.mousePosition);
					if (distance > Screen.height * DRAG_DISTANCE_RATE)
					{
						curState.dragCount++;
						curState.dragAccSpeed += Time.time - curState.eventTime;
						curState.dragAvgSpeed = (float)(curState.dragAccSpeed / curState.dragCount);
						curState.state = InputState.STATE.DRAG_LEFT;
						curState.eventTime = Time.time;
						curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
						curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
						curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
						curState.originPos = Input.mousePosition;
					}
				}
				else if (curState.state == InputState.STATE.DRAG_LEFT)
				{
					if (curState.originPos != Input.mousePosition)	// 드래그는 했지만 멈춰 있는 경우도 있기 때문이다.
					{
						curState.dragCount++;
						curState.dragAccSpeed += Time.time - curState.eventTime;
						curState.dragAvgSpeed = (float)(curState.dragAccSpeed / curState.dragCount);
						curState.eventTime = Time.time;
						curState.dragDistanceX = Input.mousePosition.x - curState.originPos.x;
						curState.dragDistanceY = curState.originPos.y - Input.mousePosition.y;
						curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
						curState.originPos = Input.mousePosition;
						float dragAngle = GetDragAngle(curState);
						curState.dragDir = GetDragDir(dragAngle);
					}
					else
					{
						curState.dragDistanceX = 0;
						curState.dragDistanceY = 0;	// Hold 상태 동안에는 0,0이다.
					}
				}
				else
				{
					curState.state = InputState.STATE.PUSHED_LEFT;
					curState.dragDistanceX = 0;
					curState.dragDistanceY = 0;
					curState.eventTime = Time.time;
					curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
					curState.originPos = Input.mousePosition;
				}
			}
			else if (Input.GetMouseButtonUp(0) == true)		// left 릴리즈.
			{
				if (curState.state == InputState.STATE.DRAG_LEFT)
				{
					curState.originPos = Input.mousePosition;
					float dragAngle = GetDragAngle(curState);
					curState.state = InputState.STATE.DRAG_RELEASE_LEFT;
					curState.dragDir = GetDragDir(dragAngle);
				}
				else
				{
					curState.state = InputState.STATE.RELEASE_LEFT;
				}

				curState.eventTime = Time.time;
				curState.pos.Set(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				curState.originPos = Input.mousePosition;
			}
			else
			{
				curState.state = InputState.STATE.NONE;
			}

			curState.dragWeight = dragSens.GetDragWeight();
		}

		// 마우스가 기준선보다 몇도에 있는지 알려준다.
		protected float GetDragAngle(InputState state)
		{
			// v1 is the fixed reference (0, -1), pointing down in Unity screen coordinates, and v2
			// runs from originPos back to dragStartPos. A pointer moved straight up from the
			// anchor makes v2 point down as well, which gives angle 0, and GetDragDir maps that to
			// UP.
			Vector2 v1 = new Vector2(state.dragStartPos.x, state.dragStartPos.y - 1) - Util.Vector3To2(state.dragStartPos);
			Vector2 v2 = Util.Vector3To2(state.dragStartPos) - Util.Vector3To2(state.originPos);
			return Util.GetAngle(v1, v2);
		}

		protected InputState.DRAG_DIRECTION GetDragDir(float dragAngle)
		{
			// The angle is treated as degrees: [-45, 45) is UP, [45, 135) is RIGHT, 135 and above
			// or below -135 is DOWN, and [-135, -45) is LEFT. For example, 90 gives RIGHT, 180
			// gives DOWN, and exactly -135 gives LEFT.
			if (dragAngle >= -45 && dragAngle < 45)
			{
				return InputState.DRAG_DIRECTION.UP;
			}
			else if (dragAngle >= 45 && dragAngle < 135)
			{
				return InputState.DRAG_DIRECTION.RIGHT;
			}
			else if (dragAngle >= 135 || dragAngle < -135)
			{
				return InputState.DRAG_DIRECTION.DOWN;
			}
			else
			{
				return InputState.DRAG_DIRECTION.LEFT;
			}
		}

		public InputState CurrentState												{ get { return curState; } }
		
		public bool IsClickLeft														{ get { return curState.state == InputState.STATE.CLICK_LEFT; } }
		/// <summary>
		/// Within this class only UpdateClassic sets DBCLICK_LEFT; for release and pushed-release
		/// states, callers read CurrentState.state.
		/// </summary>
		public bool IsDoubleClickLeft												{ get { return curState.state == InputState.STATE.DBCLICK_LEFT; } }
		public bool IsPushedLeft													{ get { return curState.state == InputState.STATE.PUSHED_LEFT; } }
		public bool IsDragLeft														{ get { return curState.state == InputState.STATE.DRAG_LEFT; } }
		public bool IsReleaseLeft													{ get { return curState.state == InputState.STATE.RELEASE_LEFT; } }
	}
}
