/*
 * Rotates a set of sliding banners, showing one at the centre and swapping it every rotInterval
 * seconds for a different random one. Start picks a random first banner and snaps the others
 * off-screen. When the interval has passed, FixedUpdate sets begin and end on both the outgoing
 * and incoming UISlideInOut for one of four directions, then calls SlideIn on each.
 */
using UnityEngine;

public class BannerRotation : MonoBehaviour {

	public UISlideInOut[]	banners;

	public Vector2	left = new Vector2( -800, 0);

	public Vector2	right = new Vector2( 800, 0);

	public Vector2	top = new Vector2( 0, 905);
	
	public Vector2	bottom = new Vector2(0, -905);

	float	rotInterval = 6;

	float	coolTime;

	int		curIdx;

	// Use this for initialization
	void Start ()
	{
		coolTime =	Time.time + rotInterval;
		// Integer Random.Range excludes the upper bound, giving 0 to Length-1. An empty array
		// yields 0, and SetForcePos then touches nothing.
		curIdx = Random.Range(0, banners.Length);

		SetForcePos( curIdx );
	}
	
	/// <summary>
	/// Snaps banner idx to the centre and parks every other banner at the left offset, without
	/// animation.
	/// </summary>
	public void SetForcePos( int idx)
	{
		for(int i = 0; i < banners.Length; i++)
		{
			if(i == idx)
			{
				banners[i].GetComponent<RectTransform>().anchoredPosition = 
					Vector2.zero;
			}
			
			else
			{
				banners[i].GetComponent<RectTransform>().anchoredPosition = 
					left;
			}
		}
	}

	void	FixedUpdate ()
	{
		// A single banner has no other to swap to.
		if( coolTime > Time.time || banners.Length < 2)
			return;

		// Retries until it draws an index different from curIdx.
		while(true)
		{
			int	nxtIdx = Random.Range(0, banners.Length);

			if(nxtIdx != curIdx)
			{
				// The outgoing banner leaves toward one edge while the incoming one arrives from
				// the opposite edge, so both travel the same way; case 0, for example, moves both
				// leftward.
				int	randVal = Random.Range(0, 4);

				switch(randVal)
				{
					case 0:
						banners[curIdx].begin	= Vector2.zero;
						banners[curIdx].end		= left;
						banners[curIdx].SlideIn();

						banners[nxtIdx].begin	= right;
						banners[nxtIdx].end		= Vector2.zero;
						banners[nxtIdx].SlideIn();
						break;

					case 1:
						banners[curIdx].begin	= Vector2.zero;
						banners[curIdx].end		= right;
						banners[curIdx].SlideIn();

						banners[nxtIdx].begin	= left;
						banners[nxtIdx].end		= Vector2.zero;
						banners[nxtIdx].SlideIn();
						break;
						
					case 2:
						banners[curIdx].begin	= Vector2.zero;
						banners[curIdx].end		= top;
						banners[curIdx].SlideIn();

						banners[nxtIdx].begin	= bottom;
						banners[nxtIdx].end		= Vector2.zero;
						banners[nxtIdx].SlideIn();
						break;
						
					case 3:
						banners[curIdx].begin	= Vector2.zero;
						banners[curIdx].end		= bottom;
						banners[curIdx].SlideIn();

						banners[nxtIdx].begin	= top;
						banners[nxtIdx].end		= Vector2.zero;
						banners[nxtIdx].SlideIn();
						break;
				}

				curIdx = nxtIdx;
				break;
			}
		}

		// The interval restarts only after a swap, so swaps are at least 6 seconds apart.
		coolTime =	Time.time + rotInterval;
	}
}
