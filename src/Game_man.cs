using UnityEngine;

/// <summary>
/// Race scene manager on the object named "game_man": holds the race state the persistent menu
/// reads, runs the race clock and hides or shows the race's own on-screen objects.
/// </summary>
public class Game_man : MonoBehaviour
{
	public static bool paused=false;
	public static bool racestart=false;
	public static bool finished=false;
	public static bool racewin=false;
	public static int currentposition=0;
	public static float currracetime=0.0f;
	
	//race ui
	public GameObject[] raceui;
	
	void Start () 
	{
		paused=false;
		finished=false;
		currracetime=0.0f;
		racestart=true;
	}
	
	void Update () 
	{
		// Scaled time, so a pause stops the clock.
		if(racestart && !finished){
			currracetime+=Time.deltaTime;
		}
	}
	
	void Hideall(){
		for(int i=0;i<raceui.Length;i++){
			raceui[i].SetActive (false);
		}
	}
	
	void Resumegame(){
		for(int i=0;i<raceui.Length;i++){
			raceui[i].SetActive (true);
		}
	}
}
