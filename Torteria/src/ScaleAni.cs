/*
 * Pulses this object's uniform scale between minScale and maxScale while running, growing first;
 * End stops it and restores defScale.
 */
using UnityEngine;
using UnityEngine.UI;

using Torteria;

public class ScaleAni : MonoBehaviour
{
    public bool beginOnAwake = false;

	public float minScale = 0.8f;
    public float maxScale = 1.2f;
    public float defScale = 1.0f;
	public float speed = 1f;
	Transform myRect;
	private bool isScaleDown = false;
	private bool isRunning = false;
	// Use this for initialization
	void Start()
	{
		myRect = this.transform;
		
		if(beginOnAwake)	Begin();
	}

	public void Begin()
	{
		isRunning = true;
	}
	public void End()
	{
		isRunning = false;
		this.myRect.localScale = new Vector3(defScale, defScale, defScale);
	}
	// Update is called once per frame
	void Update()
	{
		if(!isRunning)	return;
		
		// Only x is read back, so the pulse continues from the current x scale; the step is
		// Time.deltaTime*speed, and when Util.Same reports the target bound reached the direction
		// flips.
		float scale = this.myRect.localScale.x;
		if(isScaleDown)
		{
			scale = Util.FloatIncrease(scale, minScale, Time.deltaTime*speed);
            if(Util.Same(scale, minScale))
            {
                isScaleDown = false;
            }
		}
		else
		{
			scale = Util.FloatIncrease(scale, maxScale, Time.deltaTime*speed);
            if(Util.Same(scale, maxScale))
            {
                isScaleDown = true;
            }
		}
		
		this.myRect.localScale = new Vector3(scale, scale, scale);
	}
}
