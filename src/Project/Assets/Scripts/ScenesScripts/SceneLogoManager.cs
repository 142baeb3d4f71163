/*
 * Loads SceneLoading once CurrentAnimationLength is positive and either the seconds counted since
 * Start or CurrentPlaybackTime reach that length.
 */
using UnityEngine;

public class SceneLogoManager : MonoBehaviour 
{
	float playTime;

	void Start()
	{
		playTime = 0.0f;
	}

	void Update()
	{
		playTime += Time.deltaTime;
		if(0.0f < GetComponent<Animator>().CurrentAnimationLength() && playTime >= GetComponent<Animator>().CurrentAnimationLength())
		{
			Application.LoadLevel("SceneLoading");
		}
		else if(0.0f < GetComponent<Animator>().CurrentAnimationLength() && GetComponent<Animator>().CurrentPlaybackTime() >= GetComponent<Animator>().CurrentAnimationLength())
		{
			Application.LoadLevel("SceneLoading");
		}
	}
}
