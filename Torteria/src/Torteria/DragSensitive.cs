/*
 * Turns a stream of pointer positions into a drag weight between 0 and 1 that rises while movement
 * is fast and falls while it is slow. Each UpdateDrag call records the distance moved since the
 * last call, with a timestamp, and drops entries older than two seconds. It then averages the
 * rest, normalized to a 768-pixel-high screen, and that average selects up, down or hold, which
 * moves the weight over time. SetWeight resets the state and seeds fifty entries, one frame apart,
 * sized from the given weight.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Torteria
{
	public class DragSensitive
	{
		private const int MIN_ENTRY_COUNT = 10;
		private const float STANDARD_HEIGHT = 768f;
		private const float ADJUST_WEIGHT = 0.4f;

		public void Clear()
		{
			dists.Clear();
			prevPos = Vector3.zero;
			curPos = Vector3.zero;
			curState = DragUpDownState.DUDS_HOLD;
			curWeight = 0;
			avgDist = 0;
		}
		public void SetWeight(float weight)
		{
			Clear ();
			curWeight = weight;
			float factor = ((float) UnityEngine.Screen.height / STANDARD_HEIGHT);
			for (int i=0; i<50; ++i) {
				dists.Add(new DistanceEntry(factor*weight, Time.time - i*0.01666f));
			}
		}
		private struct DistanceEntry {
			public DistanceEntry(float dist, float t)
			{
				distance = dist;
				time = t;
			}
			public float distance;
			public float time;
		}
		private enum DragUpDownState
		{
			DUDS_HOLD = 0,
			DUDS_UP,
			DUDS_DOWN,
		}
		public void UpdateDragOn(Vector3 curPos)
		{
			UpdateDrag (curPos, true);
		}
		public void UpdateDragOff(Vector3 curPos)
		{
			UpdateDrag (curPos, false);
		}
		public void UpdateDrag(Vector3 curPos, bool isDragOn)
		{
			if (isDragOn) {
				// A zero prevPos marks a fresh drag, so the first sample measures zero distance.
				if (prevPos == Vector3.zero) {
					this.prevPos = curPos;
				}
				else {
					prevPos = this.curPos;
				}
				this.curPos = curPos;
				
			}
			else {
				this.curPos = prevPos = curPos;
			}
			
			dists.Add(new DistanceEntry(Vector3.Distance(prevPos, curPos), Time.time));
			// After a release the next drag starts afresh, wherever it begins.
			if (!isDragOn) {
				prevPos = Vector3.zero;
			}
			CleanDistanceEntry();
			
			avgDist = CalcAvgDistance();
			// Above 0.75 the weight rises at 2.3 per second, below 0.5 it falls at 2.0 per second,
			// and in between it holds; both directions are clamped to the 0 to 1 range.
			if (avgDist > 0.75f) {
				curState = DragUpDownState.DUDS_UP;
			}
			else if (avgDist < 0.5f) {
				curState = DragUpDownState.DUDS_DOWN;
			}
			else {
				curState = DragUpDownState.DUDS_HOLD;
			}
			
			switch (curState) {
			case DragUpDownState.DUDS_UP:
				curWeight += Time.deltaTime * 2.3f;
				if (curWeight > 1.0f) {
					curWeight = 1.0f;
				}
				break;
			case DragUpDownState.DUDS_DOWN:
				curWeight -= Time.deltaTime * 2.0f;
				if (curWeight < 0.0f) {
					curWeight = 0.0f;
				}
				break;
			}
		}
		private void CleanDistanceEntry()
		{
			for (int i=0; i<dists.Count; ++i) {
				if (dists[i].time + 2.0f < Time.time) {
					dists.RemoveAt(i);
					CleanDistanceEntry();
					return;
				}
			}
		}
		private float CalcAvgDistance()
		{
			float total = 0f;
			float factor = STANDARD_HEIGHT / UnityEngine.Screen.height;
			for (int i=0; i<dists.Count; ++i) {
				total += dists[i].distance*factor;
			}
			// Dividing by at least ten stops a few samples from producing a high average. Example:
			// five entries of 2 normalized pixels give 10/10*0.4 = 0.4, which selects down.
			return Mathf.Min(1.0f, (total / Mathf.Max (dists.Count, MIN_ENTRY_COUNT))*ADJUST_WEIGHT);
		}
		public float GetDragWeight()
		{
			return curWeight;
		}
		private List<DistanceEntry> dists = new List<DistanceEntry>();
		private Vector3 prevPos = Vector3.zero;
		private Vector3 curPos = Vector3.zero;
		private DragUpDownState curState;
		private float curWeight;
		private float avgDist;
	}
}
