using UnityEngine;

namespace Torteria
{
	/// <summary>
	/// Snapshot of one pointer or mouse event and its drag statistics; Reset returns every field to
	/// its initial value.
	/// </summary>
	public class InputState
	{
		public enum STATE
		{
			NONE,
			// mouse 전용
			CLICK_LEFT, DBCLICK_LEFT,
			PUSHED_LEFT,	// not clicked yet, just push down
			DRAG_LEFT,
			RELEASE_LEFT,
			DRAG_RELEASE_LEFT,	// 마우스 버튼 릴리즈 이벤트.
			PUSHED_RELEASE_LEFT,			

			CLICK_RIGHT, DBCLICK_RIGHT,
			PUSHED_RIGHT,	// not clicked yet, just push down
			DRAG_RIGHT,
			RELEASE_RIGHT,
			DRAG_RELEASE_RIGHT,	// 마우스 버튼 릴리즈 이벤트.
		}

		// drag direction
		public enum DRAG_DIRECTION
		{
			NONE, LEFT, RIGHT, UP, DOWN,
		}

		public STATE state = STATE.NONE;
		public InputState.DRAG_DIRECTION dragDir = InputState.DRAG_DIRECTION.NONE;
		public Vector2 pos = Vector2.zero;
		public Vector3 originPos = Vector3.zero;	// 현재 이벤트의 최초 발생시 좌표
		public Vector3 dragStartPos = Vector3.zero;				// 드래그 최초 발생시 처음 좌표
		public int dragCount = 0;				// 드래그 이벤트 발생 횟수
		public double dragAccSpeed = 0;			// 드래그 이벤트 누적 속력
		public float dragAvgSpeed = 0;			// 드래그 이벤트 평균 속력
		public float eventTime = 0;				// 드래그 이벤트 진행 시간
		/// <summary>
		/// Weight is meant as average speed divided by event duration, so a zero eventTime must be
		/// handled by whoever computes it.
		/// </summary>
		public float dragWeight = 0;			// 드래그 이벤트 무게 - 평균 속력/드래그 이벤트 진행 시간
		public float dragDistanceX = 0;			// 드래그 거리
		public float dragDistanceY = 0;			// 드래그 거리

		public void Reset()
		{
		    this.state = STATE.NONE;
		    this.dragDir = InputState.DRAG_DIRECTION.NONE;
		    this.pos = Vector2.zero;
		    this.originPos = Vector3.zero;
		    this.dragStartPos = Vector3.zero;
		    this.dragCount = 0;
		    this.dragAccSpeed = 0;
		    this.dragAvgSpeed = 0;
		    this.eventTime = 0;
		    this.dragWeight = 0;
		    this.dragDistanceX = 0;
		    this.dragDistanceY = 0;
		}
		/// <summary>
		/// Shared instance for "no input"; callers should not mutate it, since every user sees the
		/// same object.
		/// </summary>
		public static InputState none = new InputState();
	}
}
