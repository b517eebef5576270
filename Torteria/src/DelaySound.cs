/*
 * Plays one audio clip through the shared Sound singleton startTime seconds after the object
 * starts.
 */
using UnityEngine;
using Torteria;

public class DelaySound : MonoBehaviour 
{
  public AudioClip clip;
  public float startTime = 1.0f;

  void Start () 
  {
  	Invoke("SoundPlay", startTime);
  }
  void SoundPlay()
  {
    Singleton<Sound>.Instance.PlayOnce(clip, 1.0f);
  }
}
