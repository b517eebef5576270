/*
 * Wraps an Animator to switch states by name while tracking how long the current state has played.
 * Awake maps every clip of the controller by name; CrossAni and PlayAni look up the new state's
 * clip length there, reset playTime to 0 and record the previous and current names, and Update
 * then advances playTime each frame.
 */
using UnityEngine;
using System.Collections.Generic;

using Torteria;

public class PuppyAni : MonoBehaviour 
{
	public enum LAYERS 
	{
		BODY=0, TAIL=1, NECK=2, FACE=3, EYE=4, EAR=5,
	}

	const float DEFAULT_FADE_TIME = 0.1f;

	Animator ani;
	Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

	string prevStateName	= string.Empty;
	string curStateName	= string.Empty;
	public float curAniLength = 0;
	public float playTime = -1f;

	void Awake()
	{
		ani = GetComponent<Animator>();
		AnimationClip[] c = ani.runtimeAnimatorController.animationClips;
		Debug.Log("clip count=" + c.Length);
		for(int i = 0; i < c.Length; ++i)
		{
			clips[c[i].name] = c[i];
		}
	}

	void Update()
	{
		if(playTime < 0f)	return;
		playTime += Time.deltaTime;
	}

	public bool CrossAni(LAYERS layer, string aniStateName)
	{
		if(aniStateName == curStateName)	return false;
		Debug.Log("CrossAni:" + aniStateName);
		ani.CrossFade(aniStateName, DEFAULT_FADE_TIME, (int)layer);
		// The state name must also be a clip name in the controller, or this indexer throws
		// KeyNotFoundException.
		curAniLength = clips[aniStateName].length;
		playTime = 0;
		
		prevStateName = curStateName;
		curStateName= aniStateName;
		return true;
	}

	public bool PlayAni(LAYERS layer, string aniStateName)
	{
		if(aniStateName == curStateName)	return false;
		ani.Play(aniStateName, (int)layer);
		curAniLength = clips[aniStateName].length;
		playTime = 0;
		
		prevStateName = curStateName;
		curStateName= aniStateName;
		return true;
	}

	public float GetPlayTime()
	{
		return playTime;
	}

	public float GetCurAniLength()
	{
		return curAniLength;
	}
	
	/// <summary>
	/// Goes negative once playTime passes the clip length, e.g. length 1.5 and playTime 2 give
	/// -0.5.
	/// </summary>
	public float GetRemainTime()
    {
        return (curAniLength - playTime);
    }

	public string GetCurStateName()
	{
		return curStateName;
	}
	
	public void OnEventSound(Object obj)
	{
		AudioClip clip = (AudioClip) obj;
		Singleton<Sound>.Instance.PlayOnce(clip, 1.0f);
	}
}
