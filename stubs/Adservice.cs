// Stand-in for the ad network, which can't be had here: a plain rewarded video that plays at once
// and reports itself watched.
using UnityEngine;

public static class Adservice
{
	public static void ShowRewardedVideo(System.Action watched){
		Debug.Log("rewarded video played");
		watched();
	}
}
