/*
 * Each test builds the menu on its own PlayerPrefs file, types lines through Launcher.Enter, and
 * checks the returned screen text, PlayerPrefs and the static state held by Game_man,
 * SceneManager, AudioListener and Time. Play rebuilds the scene and then types, while Enter only
 * types, so a test can rebuild mid-way and still keep every pref written so far. Build leaves
 * Game_man's statics and Time.timeScale as they were, so asserts on them rest on what the race and
 * menu set.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Through Menuman as the start program builds and joins it, typed line by line.
public class Menutests
{
	/// <summary>
	/// GetTempFileName makes a new empty file for each test instance, so every test starts with no
	/// prefs, and each Play within one test reopens that same file.
	/// </summary>
	string prefs=Path.GetTempFileName();
	/// <summary>
	/// Loading gains 0.25 a frame, so counting StartRacebut's own frame it completes on the third
	/// frame of wait 1, and the race clock runs from then on, about 0.8 s; the race is then won
	/// with 300 money, 40 xp and gold.
	/// </summary>
	static string[] won={"LetsRacebut","StartRacebut","wait 1","race 1 win 300 40 gold","Gameovermenu"};

	string Play(params string[] lines){
		Launcher.Build(prefs);
		return Enter(lines);
	}

	/// <summary>
	/// With no lines this returns the current screen, which also clears any pending logs.
	/// </summary>
	string Enter(params string[] lines){
		string screen=Launcher.Screen();
		foreach(string line in lines){
			screen=Launcher.Enter(line);
		}
		return screen;
	}

	[Fact]
	public void Launchstoresthedefaultsonce(){
		string screen=Play("LetsRacebut");
		Assert.Contains("menu music playing, volume 1\n",screen);
		Assert.Contains("    race_panel 1\n",screen);
		Assert.Contains("totalmoneyui \"MONEY : 1000\"",screen);
		Assert.Contains("totaldriverxpui \"DRIVER XP : 0\"",screen);
		Assert.Equal(1,PlayerPrefs.GetInt("selectedtruckid"));
		Assert.Equal("km/h",PlayerPrefs.GetString("speedometer_type"));
		PlayerPrefs.SetInt("total_money",5);
		// Play reopens the same prefs file, so the changed total survives the rebuild and the
		// default of 1000 is not written again.
		Assert.Contains("\"MONEY : 5\"",Play("LetsRacebut"));
	}

	[Fact]
	public void Escapeonthemainmenuasksbeforequitting(){
		// Escape on the circuits panel must not open the quit panel; on the main menu it must.
		Assert.DoesNotContain("quit_panel",Play("LetsRacebut","esc"));
		Assert.Contains("  quit_panel\n",Play("esc"));
		Assert.Contains("  mainmenu_panel\n",Enter("QuitNobut"));
		// QuitYesbut's Application.Quit sets quitted, which Screen reports last and which ends
		// Main's loop.
		Assert.EndsWith("log: quit game\nquit\n",Enter("esc","QuitYesbut"));
	}

	[Fact]
	public void Circuitsbrowsethroughtwentygreyedateachend(){
		string screen=Play("LetsRacebut");
		Assert.Contains("changeraceprevuibut (greyed)",screen);
		Assert.Contains("race_panel 2\n",Enter("ChangeRaceNext"));
		// From panel 2, eighteen presses reach 20, so the nineteenth press must leave the circuits
		// at panel 20.
		for(int i=0;i<19;i++){
			screen=Enter("ChangeRaceNext");
		}
		Assert.Contains("race_panel 20\n",screen);
		Assert.Contains("changeracenextuibut (greyed)",screen);
		screen=Enter("ChangeRacePrev");
		Assert.Contains("race_panel 19\n",screen);
		Assert.DoesNotContain("greyed",screen);
	}

	[Fact]
	public void Startraceloadsthecircuitsscene(){
		// StartRacebut's own frame has run one Step, raising the load's progress to 0.25.
		Assert.Contains("loading_bar image filled 0.25",Play("LetsRacebut","ChangeRaceNext","StartRacebut"));
		string screen=Enter("wait 1");
		// The menu object, kept across the load, stays the first root with its music stopped;
		// game_man is the first object Buildrace makes.
		Assert.StartsWith("menu music off, volume 1\ngame_man\n",screen);
		Assert.DoesNotContain("menucanvas",screen);
		Assert.Equal("race_scene_2",SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Eachcircuitmapstoitsracescene(){
		string scenes="";
		Play();
		for(int id=1;id<=20;id++){
			Menuman.currentraceid=id;
			Enter("StartRacebut","wait 1");
			scenes+=SceneManager.GetActiveScene().name.Replace("race_scene_","");
		}
		// Each digit is the scene loaded for circuit ids 1 to 20 in turn, so five scenes serve
		// twenty circuits and circuit 6 loads race_scene_2.
		Assert.Equal("12345214531452351243",scenes);
	}

	[Fact]
	public void Pauseshowstheraceandstopsitsclock(){
		Play("LetsRacebut","StartRacebut","wait 1");
		PlayerPrefs.SetFloat("race_no1besttime",125);
		// The clock is near 3.9 s here, 0.8 from the load frames, 0.1 for race 3 and 3.0 for wait
		// 3, shown as 0 : 3; the best of 125 s shows as 2 : 5 and platinum's 150 as 2 : 30.
		string screen=Enter("race 3","wait 3","PauseGame");
		Assert.Contains("\" CURRENT POSITION   3 / 5\"",screen);
		Assert.Contains("\" RACE TIME   0 : 3\"",screen);
		Assert.Contains("\" BEST TIME   2 : 5\"",screen);
		Assert.Contains("\" PLATINUM MEDAL TIME   2 : 30\"",screen);
		Assert.Contains("all sound paused",screen);
		float clock=Game_man.currracetime;
		Enter("wait 5");
		// Fifty frames of wait 5 must leave the clock where the pause stopped it, and after
		// Resumebut it must run again.
		Assert.Equal(clock,Game_man.currracetime);
		screen=Enter("Resumebut");
		Assert.DoesNotContain("menucanvas",screen);
		Assert.DoesNotContain("error",screen);
		Enter("wait 1");
		Assert.True(Game_man.currracetime>clock);
	}

	[Fact]
	public void Restartreloadstheracefromthepauseandtheresults(){
		Play("LetsRacebut","StartRacebut","wait 3","PauseGame");
		string screen=Enter("Restartracebut");
		Assert.Contains("loading_bar image",screen);
		Assert.DoesNotContain("pausemenu_panel",screen);
		Enter("wait 1");
		Assert.False(Game_man.paused);
		// The reloaded Game_man.Start zeroes the clock, which then runs about 0.8 s; the lower end
		// shows it runs again after a restart from pause, the upper that the earlier 3 s are gone.
		Assert.InRange(Game_man.currracetime,0.05f,1);
		screen=Enter("race 1 lose 0 0 none","Gameovermenu","Restartracebut");
		Assert.DoesNotContain("error",screen);
		Assert.DoesNotContain("gameover_panel",screen);
		Assert.DoesNotContain("menucanvas",Enter("wait 1"));
		Assert.Equal("race_scene_1",SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Backtomainmenufromcircuitsgarageandresults(){
		string mainmenu=Play();
		// Round trips through circuits and garage must give back exactly the first main-menu
		// screen, text for text.
		Assert.Equal(mainmenu,Enter("LetsRacebut","Backtomainmenubut"));
		Assert.Equal(mainmenu,Enter("Garagebut","Backtomainmenubut"));
		Enter(won);
		string screen=Enter("Backtomainmenubut");
		Assert.Contains("  mainmenu_panel\n",screen);
		Assert.DoesNotContain("gameover_panel",screen);
	}

	[Fact]
	public void Leavingapausedraceresetsitandasksfortheunload(){
		string screen=Play("LetsRacebut","StartRacebut","wait 1","PauseGame","Backtomainmenubut");
		Assert.StartsWith("menu music playing, volume 1\n",screen);
		Assert.Contains("  mainmenu_panel\n",screen);
		Assert.DoesNotContain("race_hud",screen);
		Assert.False(Game_man.paused || Game_man.racestart || Game_man.finished);
		Assert.Equal(1,Time.timeScale);
		// UnloadScene always answers with this error and returns false; the test expects the
		// unload request within the next second of frames.
		Assert.Contains("log: error: Unloading the last loaded scene race_scene_1",Enter("wait 1"));
	}

	[Fact]
	public void Garageopensontheselectedtruckandbrowses(){
		string screen=Play("Garagebut");
		Assert.Contains("truck_panel 1 \"SELECTED\"",screen);
		Assert.Contains("changetruckprevuibut (greyed)",screen);
		screen=Enter("ChangeTruckNext","ChangeTruckNext");
		Assert.Contains("truck_panel 3 \"PRICE : 1500\"",screen);
		Assert.Contains("changetrucknextuibut (greyed)",screen);
		Assert.Contains("truck_panel 2 ",Enter("ChangeTruckPrev"));
		screen=Enter("TruckBuybut","ChangeTruckNext","Backtomainmenubut","Garagebut");
		// Reopening the garage must land on the selected truck 2, with truck 3 hidden and neither
		// arrow greyed.
		Assert.Contains("truck_panel 2 \"SELECTED\"\n    changetrucknextuibut\n    changetruckprevuibut\n",screen);
	}

	[Fact]
	public void Resultsofawinofferthedoubleupandofalossdonot(){
		string screen=Play(won);
		Assert.Contains("racewinorlooseui \"CONGRATS ! YOU WIN \"",screen);
		Assert.Contains("money_earnedui \" MONEY EARNED : 300\"",screen);
		Assert.Contains("medal_earnedui \" MEDAL EARNED : gold\"",screen);
		Assert.Contains("totalmoneyui \"MONEY : 1300\"",screen);
		// The offer must be absent 1.5 s after the results and shown by 2 s.
		Assert.DoesNotContain("doublemoney_panel",Enter("wait 1.5"));
		Assert.Contains("double text \"WATCH VIDEO TO DOUBLE UP EARNED MONEY ?\"",Enter("wait 0.5"));
		screen=Enter("Watchlater_Videobut");
		Assert.DoesNotContain("doublemoney_panel",screen);
		Assert.Contains("money_earnedui \" MONEY EARNED : 300\"",screen);
		Assert.Contains("totalmoneyui \"MONEY : 1300\"",screen);
		// A loss must bring no doubling offer even three seconds on.
		screen=Enter("Restartracebut","wait 1","race 4 lose 0 10 none","Gameovermenu","wait 3");
		Assert.Contains("racewinorlooseui \"SORRY ! TOO SLOW \"",screen);
		Assert.DoesNotContain("doublemoney_panel",screen);
	}

	[Fact]
	public void Settingsgobacktowheretheywereopened(){
		Assert.Contains("soundsliderui at 1",Play("Settingbut"));
		Assert.Contains("  mainmenu_panel\n",Enter("volume 0.5","Backbut"));
		// The chosen volume must be both saved and applied to AudioListener.
		Assert.Equal(0.5f,PlayerPrefs.GetFloat("soundvolume"));
		Assert.Equal(0.5f,AudioListener.volume);
		string screen=Enter("LetsRacebut","StartRacebut","wait 1","PauseGame","Settingbut","Backbut");
		// Back from settings opened in the pause menu must return there, not to the main menu.
		Assert.Contains("  pausemenu_panel\n",screen);
		Assert.DoesNotContain("mainmenu_panel",screen);
	}

	[Fact]
	public void Speedometertogglesstayexclusive(){
		string screen=Play("Settingbut","km");
		// Turning km off must turn mile on, and each later mile press flips both.
		Assert.Contains("kmtoggleui off\n    miletoggleui on\n",screen);
		Assert.Equal("mile/h",PlayerPrefs.GetString("speedometer_type"));
		Assert.Contains("kmtoggleui on\n    miletoggleui off\n",Enter("mile"));
		Assert.Equal("km/h",PlayerPrefs.GetString("speedometer_type"));
		Assert.Contains("kmtoggleui off\n    miletoggleui on\n",Enter("mile"));
		Assert.Equal("mile/h",PlayerPrefs.GetString("speedometer_type"));
	}

	[Fact]
	public void Rateopensthestore(){
		Assert.Contains("log: opened market://details?id=",Play("Ratebut"));
	}

	[Fact]
	public void Buyingatruckpaysforitandselectsit(){
		string screen=Play("Garagebut","ChangeTruckNext","TruckBuybut");
		// 1000 less truck 2's 800 leaves 200; buying also selects truck 2 and unselects truck 1,
		// which stays owned after a rebuild.
		Assert.Contains("totalmoneyui \"MONEY : 200\"",screen);
		Assert.Contains("truck_panel 2 \"SELECTED\"",screen);
		Assert.Equal(2,PlayerPrefs.GetInt("selectedtruckid"));
		Assert.Equal("false",PlayerPrefs.GetString("truck_no1selected"));
		Assert.Contains("truck_panel 1 \"OWNED\"",Play("Garagebut","ChangeTruckPrev"));
	}

	[Fact]
	public void Atruckdearerthanthemoneyheldisrefused(){
		string screen=Play("Garagebut","ChangeTruckNext","ChangeTruckNext","TruckBuybut");
		// 1500 is more than the 1000 held, so money, panel and selection stay as they were.
		Assert.Contains("totalmoneyui \"MONEY : 1000\"",screen);
		Assert.Contains("truck_panel 3 \"PRICE : 1500\"",screen);
		Assert.Equal(1,PlayerPrefs.GetInt("selectedtruckid"));
	}

	[Fact]
	public void Atruckcostingallthemoneyheldisbought(){
		Play("Garagebut","ChangeTruckNext");
		PlayerPrefs.SetInt("total_money",800);
		// Money equal to the price is enough: 800 - 800 leaves 0.
		Assert.Contains("truck_panel 2 \"SELECTED\"",Enter("TruckBuybut"));
		Assert.Equal(0,PlayerPrefs.GetInt("total_money"));
	}

	[Fact]
	public void Selectingchoosesonlyanownedtruck(){
		// Selecting an unowned truck must leave its price shown and truck 1 selected.
		Assert.Contains("truck_panel 2 \"PRICE : 800\"",Play("Garagebut","ChangeTruckNext","TruckSelectbut"));
		Assert.Equal(1,PlayerPrefs.GetInt("selectedtruckid"));
		string screen=Enter("TruckBuybut","ChangeTruckPrev","TruckSelectbut");
		Assert.Contains("truck_panel 1 \"SELECTED\"",screen);
		Assert.Equal(1,PlayerPrefs.GetInt("selectedtruckid"));
		Assert.Equal("false",PlayerPrefs.GetString("truck_no2selected"));
		Assert.Contains("truck_panel 1 ",Enter("Backtomainmenubut","Garagebut"));
	}

	[Fact]
	public void Watchingthevideodoublesthemoneythenthexp(){
		Play(won);
		string screen=Enter("wait 2","Watch_Videobut");
		// The first offer doubles money: 300 becomes 600, so the total is 1000 + 600 = 1600.
		Assert.Contains("money_earnedui \" MONEY EARNED : 600\"",screen);
		Assert.Contains("totalmoneyui \"MONEY : 1600\"",screen);
		Assert.DoesNotContain("doublemoney_panel",screen);
		screen=Enter("Restartracebut","wait 1","race 1 win 300 40 gold","Gameovermenu","wait 2");
		// The second offer is for xp: 40 becomes 80, total 40 + 80 = 120, while money gains only
		// the plain 300, 1600 + 300 = 1900.
		Assert.Contains("\"WATCH VIDEO TO DOUBLE UP EARNED DRIVER XP ?\"",screen);
		screen=Enter("Watch_Videobut");
		Assert.Contains("driverxp_earneduiui \" DRIVER XP EARNED : 80\"",screen);
		Assert.Contains("totaldriverxpui \"DRIVER XP : 120\"",screen);
		Assert.Contains("totalmoneyui \"MONEY : 1900\"",screen);
	}

	[Fact]
	public void Themudguardturnswiththesteering(){
		Play("LetsRacebut","StartRacebut","wait 1");
		Transform mudguard=GameObject.Find("mudguard").transform;
		int start=Launcher.Yaw(mudguard.localRotation);
		Enter("steer 25");
		// The yaw must be the start plus the current steering angle, not a running sum: with a
		// start of 30, steer 25 reads 55 and steer -10 then reads 20, not 45.
		Assert.Equal(start+25,Launcher.Yaw(mudguard.localRotation));
		Enter("steer -10");
		Assert.Equal(start-10,Launcher.Yaw(mudguard.localRotation));
	}
}
