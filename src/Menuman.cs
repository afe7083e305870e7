/*
 * Drives the game's front end: a persistent menu object that switches UI panels, stores player
 * progress and settings in PlayerPrefs, and loads, restarts, pauses and unloads race scenes. Start
 * keeps this object and the menu canvas alive across scene loads and seeds default PlayerPrefs
 * values. Button handlers set loadscenenew when a race scene starts loading, and Update then polls
 * it to fill the loading bar and hide the menu once loading finishes. Pause and back-navigation
 * rely on the shared flag Game_man.paused, while Time.timeScale and AudioListener.pause are set
 * together with it. Race and truck browsing keep 1-based ids that index 0-based panel arrays.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menuman : MonoBehaviour
{
  
	public GameObject menu_bg;
	public GameObject menucanvas;	
	public GameObject mainmenu_panel;
	public GameObject circuit_panel;
	public GameObject gameover_panel;
	public GameObject garage_panel;	
	public GameObject pausemenu_panel;
	public GameObject settingmenu_panel;
	public GameObject quit_panel;	
	
	public GameObject doublemoney_panel;
	
	//circuit panel ui
	public GameObject[] race_panels;
	public GameObject changeracenextuibut;
	public GameObject changeraceprevuibut;
	
	//gameover ui
	public GameObject racewinorlooseui;
	public GameObject money_earnedui;
	public GameObject race_timeui;
	public GameObject best_timeui;
	public GameObject medal_earnedui;
	public GameObject driverxp_earneduiui;
	
	//garage ui
	public GameObject[] truck_panels;
	public GameObject changetrucknextuibut;
	public GameObject changetruckprevuibut;
	public GameObject totalmoneyui;
	public GameObject totaldriverxpui;

	//pause ui
	public GameObject pause_positionui;
	public GameObject pause_racetimeui;
	public GameObject pause_besttimeui;
	public GameObject pause_bronzeui;
	public GameObject pause_silverui;
	public GameObject pause_goldui;
	public GameObject pause_platinumui;
	
	//setting ui
	public GameObject soundsliderui;
	public GameObject kmtoggleui;
	public GameObject miletoggleui;
	
	public GameObject loadingui;
	
	//Main cam truck
	public GameObject camtruck;
	
	public AudioClip soundbut1;
	public AudioClip soundbut2;

	/// <summary>
	/// Stays non-null only while a scene load started by StartRacebut or Restartracebut is in
	/// progress; Update clears it when the load is done.
	/// </summary>
	AsyncOperation loadscenenew=null;
	
	AudioSource bgaudios;
	
	public static bool israceunlocked=false;
	Image loadingbarui_image;
	/// <summary>
	/// 1-based id of the race shown in the circuit panel, shared statically so other classes can
	/// read which race is running; race_panels[currentraceid-1] is its panel.
	/// </summary>
	public static int currentraceid=1;
	
	
	public static bool isgame_manactive=false;
	
	
	float scale_val=1.0f;
	Text numtext;
	int numtextval=3;
	float nexttime=0.0f;
	void Start () 
	{
		// The menu and its canvas survive race scene loads, so the same instance later shows the
		// pause and game-over panels over a race scene.
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad (menucanvas);
		bgaudios = GetComponent<AudioSource> ();
		for(int i=0;i<race_panels.Length;i++){
			race_panels[i].SetActive (false);
		}
		// Browsing starts at the first race, so only the "next" button is usable.
		race_panels [0].SetActive (true);	
		currentraceid = 1;
		changeraceprevuibut.GetComponent<Button>().interactable=false;
		loadingbarui_image = loadingui.transform.FindChild ("loading_bar image").gameObject.GetComponent<Image> ();
		Game_man.paused = false;
		Time.timeScale=1.0f;
		
		
		// Seeds first-run defaults only for missing keys, so existing progress is never
		// overwritten; a new player starts with 1000 money, truck 1 and km/h.
		if(!PlayerPrefs.HasKey("currenttruckid")){
			PlayerPrefs.SetInt("currenttruckid",1);
		}
		
		if(!PlayerPrefs.HasKey("selectedtruckid")){
			PlayerPrefs.SetInt("selectedtruckid",1);
		}		
		
		if(!PlayerPrefs.HasKey("total_driverxp")){
			PlayerPrefs.SetInt("total_driverxp",0);
		}
		
		if(!PlayerPrefs.HasKey("total_money")){
			PlayerPrefs.SetInt("total_money",1000);
		}
		
		if(!PlayerPrefs.HasKey("soundvolume")){
			PlayerPrefs.SetFloat("soundvolume",1.0f);
		}
		if(!PlayerPrefs.HasKey("speedometer_type")){
			PlayerPrefs.SetString("speedometer_type","km/h");
		}

		AudioListener.volume=PlayerPrefs.GetFloat("soundvolume");
		bgaudios.Play();
		AudioListener.pause = false;
		totalmoneyui.GetComponent<Text> ().text = "MONEY : " + PlayerPrefs.GetInt ("total_money");
		totaldriverxpui.GetComponent<Text> ().text = "DRIVER XP : " + PlayerPrefs.GetInt ("total_driverxp");
		totalmoneyui.SetActive (false);
		totaldriverxpui.SetActive (false);

	}
	
	
	void Update () 
	{	
		// Escape opens the quit confirmation only while the main menu panel is visible in the
		// hierarchy.
		if(Input.GetKeyDown(KeyCode.Escape) && mainmenu_panel.activeInHierarchy){
			quit_panel.SetActive(true);
			mainmenu_panel.SetActive(false);
		}
		
		if (loadscenenew != null) {
			// On completion the menu, garage camera truck and menu music are hidden so only the
			// loaded race scene remains visible; clearing loadscenenew stops further polling.
			if (loadscenenew.isDone) {
				loadingui.SetActive (false);
				menucanvas.SetActive (false);
				camtruck.SetActive (false);
				bgaudios.Pause();
				loadscenenew = null;
			}else{
				// progress is a 0–1 fraction, which maps directly onto the bar image's fillAmount.
				loadingbarui_image.fillAmount=loadscenenew.progress;
			}
		}
	}


	void OnApplicationFocus (bool focusStatus)
	{
	}
	
	public void LetsRacebut(){
		mainmenu_panel.SetActive (false);
		garage_panel.SetActive (false);
		gameover_panel.SetActive (false);		
		circuit_panel.SetActive (true);
		menu_bg.SetActive (true);
		totalmoneyui.SetActive (true);
		totaldriverxpui.SetActive (true);
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void StartRacebut(){
		circuit_panel.SetActive (false);
		menu_bg.SetActive(false);
		totalmoneyui.SetActive (false);
		totaldriverxpui.SetActive (false);
		loadingui.SetActive(true);
		Time.timeScale = 1.0f;
		int levelvalue=0;
		// Maps the 20 race ids onto five race scenes, each scene serving four ids. For example,
		// race 7 loads "race_scene_1" and race 20 loads "race_scene_3". Any id not listed leaves
		// levelvalue at 0.
		if(currentraceid==1 || currentraceid==7 || currentraceid==11 || currentraceid==17){
			levelvalue=1;	
		}else if(currentraceid==2 || currentraceid==6 || currentraceid==14 || currentraceid==18 ){
			levelvalue=2;	
		}else if(currentraceid==3 || currentraceid==10 || currentraceid==15 || currentraceid==20 ){
			levelvalue=3;	
		}else if(currentraceid==4 || currentraceid==8 || currentraceid==12 || currentraceid==19 ){
			levelvalue=4;	
		}else if(currentraceid==5 || currentraceid==9 || currentraceid==13 || currentraceid==16 ){
			levelvalue=5;	
		}
		// Only starts the load; Update watches loadscenenew and tears down the menu when it
		// completes.
		loadscenenew=SceneManager.LoadSceneAsync("race_scene_"+levelvalue);
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	
	public void Restartracebut(){		
		Time.timeScale = 1.0f;
		AudioListener.pause = false;
		pausemenu_panel.SetActive (false);
		gameover_panel.SetActive (false);
		menu_bg.SetActive(false);
		totalmoneyui.SetActive (false);
		totaldriverxpui.SetActive (false);
		// Tells the in-race manager object to hide its own UI before the scene is reloaded.
		GameObject.Find ("game_man").SendMessage ("Hideall");
		loadingui.SetActive (true);
		bgaudios.Stop();
		Scene scene= SceneManager.GetActiveScene();
		// Reloads the race scene by the active scene's name, reusing the same loading-bar path in
		// Update.
		loadscenenew=SceneManager.LoadSceneAsync(scene.name);
		AudioListener.volume=PlayerPrefs.GetFloat("soundvolume");
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void Backtomainmenubut(){		
		circuit_panel.SetActive (false);
		gameover_panel.SetActive (false);
		garage_panel.SetActive (false);
		pausemenu_panel.SetActive (false);
		mainmenu_panel.SetActive (true);
		menu_bg.SetActive (true);
		totalmoneyui.SetActive (false);
		totaldriverxpui.SetActive (false);
		// Game_man.paused is true only when this is reached from the in-race pause menu. In that
		// case the race scene must be unloaded and all race flags reset.
		if (Game_man.paused)
		{
			Scene scene = SceneManager.GetActiveScene ();
			try{
				GameObject.Find ("game_man").SendMessage ("Hideall");
			}catch(System.NullReferenceException){
				Debug.Log("game_man is not found");
			}
			// Started by string name, so renaming Cor_Unload breaks this call silently. The
			// coroutine's WaitForSeconds runs on scaled time, and it can finish only because
			// Time.timeScale is set back to 1 below in this same call.
			StartCoroutine ("Cor_Unload");						
			Debug.Log("current scene name = "+scene.name);
			Game_man.paused = false;
			Game_man.racestart=false;
			Game_man.finished=false;
			Time.timeScale = 1.0f;
			AudioListener.pause = false;
			bgaudios.Play ();
			// Static flag exposed for other classes after returning from a race to the menu.
			isgame_manactive=true;
		}
		AudioListener.volume = PlayerPrefs.GetFloat ("soundvolume");
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);		
	}
	
	/// <summary>
	/// Waits half a second of scaled time before unloading the active (race) scene and releasing
	/// assets no longer referenced.
	/// </summary>
	IEnumerator Cor_Unload(){
		Debug.Log("coroutine called");
		yield return new WaitForSeconds(0.5f);
		Debug.Log("coroutine activated");
		SceneManager.UnloadScene (SceneManager.GetActiveScene ().name);
		Resources.UnloadUnusedAssets();
	}
	
	public void ChangeRaceNext(){
		// currentraceid is 1-based, so race_panels[currentraceid] is the next panel. For example,
		// id 1 shows index 1 and becomes id 2. Nothing happens at the last race except the click
		// sound.
		if(currentraceid < race_panels.Length){
			for(int i=0;i<race_panels.Length;i++){
				race_panels[i].SetActive (false);
			}
			race_panels[currentraceid].SetActive (true);
			currentraceid++;
			if(currentraceid==race_panels.Length){
				changeracenextuibut.GetComponent<Button>().interactable=false;
			}else{
				changeracenextuibut.GetComponent<Button>().interactable=true;
				changeraceprevuibut.GetComponent<Button>().interactable=true;
			}
		}
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void ChangeRacePrev(){
		// Mirror of ChangeRaceNext. From id 3 it shows race_panels[1] and becomes id 2; at id 1
		// only the sound plays.
		if(currentraceid >1){
			for(int i=0;i<race_panels.Length;i++){
				race_panels[i].SetActive (false);
			}
			race_panels[currentraceid-2].SetActive (true);
			currentraceid--;
			if(currentraceid==1){
				changeraceprevuibut.GetComponent<Button>().interactable=false;
			}else{
				changeraceprevuibut.GetComponent<Button>().interactable=true;
				changeracenextuibut.GetComponent<Button>().interactable=true;
			}
		}
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void Garagebut(){
		// The garage opens on the truck currently selected for racing. currenttruckid is the truck
		// being browsed, while selectedtruckid is the one chosen to race.
		int currenid=PlayerPrefs.GetInt("selectedtruckid");
		PlayerPrefs.SetInt("currenttruckid",currenid);
		Debug.Log ("currenttruckid = selectedtruckid = " + PlayerPrefs.GetInt ("selectedtruckid"));
		mainmenu_panel.SetActive (false);
		menu_bg.SetActive (false);
		gameover_panel.SetActive (false);	
		garage_panel.SetActive (true);
		camtruck.SetActive (true);
		for(int i=0;i<truck_panels.Length;i++){
			truck_panels[i].SetActive (false);
		}
		// Truck ids are 1-based, so id n shows truck_panels[n-1].
		truck_panels[currenid-1].SetActive (true);
		// Enables the browse buttons so the selected truck cannot be stepped past either end of
		// the list.
		if(currenid==truck_panels.Length){			
			changetrucknextuibut.GetComponent<Button>().interactable=false;
			changetruckprevuibut.GetComponent<Button>().interactable=true;
		}else if(currenid==1){
			changetruckprevuibut.GetComponent<Button>().interactable=false;
			changetrucknextuibut.GetComponent<Button>().interactable=true;
		}else{
			changetruckprevuibut.GetComponent<Button>().interactable=true;
			changetrucknextuibut.GetComponent<Button>().interactable=true;
		}
		totalmoneyui.SetActive (true);
		totaldriverxpui.SetActive (true);
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void ChangeTruckNext(){
		// The browsed truck id is kept in PlayerPrefs, not in a field, so TruckBuybut and
		// TruckSelectbut read the same value.
		int currenid=PlayerPrefs.GetInt("currenttruckid");
		if(currenid < truck_panels.Length){
			for(int i=0;i<truck_panels.Length;i++){
				truck_panels[i].SetActive (false);
			}
			truck_panels[currenid].SetActive (true);
			currenid++;
			PlayerPrefs.SetInt("currenttruckid",currenid);
			Debug.Log ("currenttruckid = " + PlayerPrefs.GetInt("currenttruckid"));
			if(currenid==truck_panels.Length){
				changetrucknextuibut.GetComponent<Button>().interactable=false;
			}else{
				changetrucknextuibut.GetComponent<Button>().interactable=true;
				changetruckprevuibut.GetComponent<Button>().interactable=true;
			}
		}
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void ChangeTruckPrev(){
		int currenid=PlayerPrefs.GetInt("currenttruckid");
		if(currenid >1){
			for(int i=0;i<truck_panels.Length;i++){
				truck_panels[i].SetActive (false);
			}
			truck_panels[currenid - 2].SetActive (true);
			currenid--;
			PlayerPrefs.SetInt("currenttruckid",currenid);
			Debug.Log ("currenttruckid = " + PlayerPrefs.GetInt("currenttruckid"));
			if(currenid==1){
				changetruckprevuibut.GetComponent<Button>().interactable=false;
			}else{
				changetruckprevuibut.GetComponent<Button>().interactable=true;
				changetrucknextuibut.GetComponent<Button>().interactable=true;
			}
		}
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void TruckBuybut(){
		int currenid = PlayerPrefs.GetInt ("currenttruckid");
		// Per-truck state uses keys built from the id, e.g. "truck_no3available" and
		// "truck_no3price". An already-owned truck does nothing here.
		if (PlayerPrefs.GetString ("truck_no" + currenid + "available") == "true") {			
		} else {
			if (PlayerPrefs.GetInt ("total_money") >= PlayerPrefs.GetInt ("truck_no" + currenid + "price")) {
				// The truck is marked owned and its price deducted from total_money. It is then
				// selected at once, and its panel is told through SendMessage to update.
				PlayerPrefs.SetString ("truck_no" + currenid + "available", "true");
				PlayerPrefs.SetInt ("total_money", PlayerPrefs.GetInt ("total_money") - PlayerPrefs.GetInt ("truck_no" + currenid + "price"));
				totalmoneyui.GetComponent<Text> ().text = "MONEY : " + PlayerPrefs.GetInt ("total_money");
				truck_panels [currenid - 1].SendMessage ("OnTruckbuy"); 
				TruckSelectbut ();
				GetComponent<AudioSource> ().PlayOneShot (soundbut2);
			}
		}
	}
	
	public void TruckSelectbut(){
		int currenid = PlayerPrefs.GetInt ("currenttruckid");
		// Only an owned truck can be selected, and selecting the already-selected truck does
		// nothing.
		if (PlayerPrefs.GetString ("truck_no" + currenid + "available") == "true") {
			if (PlayerPrefs.GetString ("truck_no" + currenid + "selected") == "true") {
			} else {
				// Clears the "selected" flag on trucks 1..truck_panels.Length so that exactly one
				// truck carries it afterwards.
				for (int i=0; i<truck_panels.Length; i++) {
					PlayerPrefs.SetString ("truck_no" + (i + 1) + "selected", "false");
				}
				PlayerPrefs.SetString ("truck_no" + currenid + "selected", "true");
				PlayerPrefs.SetInt ("selectedtruckid", currenid);
				truck_panels [currenid - 1].SendMessage ("OnTruckSelect");	
				GetComponent<AudioSource> ().PlayOneShot (soundbut2);
			}
		}
	}
	
	/// <summary>
	/// Called while a race scene is active. The persistent canvas is shown and the results filled
	/// in first, then the race scene is unloaded.
	/// </summary>
	public void Gameovermenu(){
		menucanvas.SetActive (true);
		gameover_panel.SetActive (true);
		menu_bg.SetActive (true);
		Gameoverstatus ();
		totalmoneyui.SetActive (true);
		totaldriverxpui.SetActive (true);
		SceneManager.UnloadScene (SceneManager.GetActiveScene ().name);
		AudioListener.pause = false;
		bgaudios.Play();
	}
	
	public void Gameoverstatus(){
		// Game_man.racewin decides the headline. Only a win schedules the double-up offer, two
		// seconds later through Invoke.
		if (Game_man.racewin) {
			racewinorlooseui.GetComponent<Text> ().text = "CONGRATS ! YOU WIN ";
			Invoke("DoubleupMoney",2.0f);
		}else{
			racewinorlooseui.GetComponent<Text> ().text = "SORRY ! TOO SLOW ";
		}
		money_earnedui.GetComponent<Text> ().text = " MONEY EARNED : " + PlayerPrefs.GetInt ("money_earned");
		// The cast binds before the division, so times show as whole minutes and seconds. For
		// example, 125.7 seconds becomes 125 and shows "2 : 5".
		race_timeui.GetComponent<Text> ().text = " RACE TIME : " + (int)PlayerPrefs.GetFloat ("race_time") / 60 + " : " + (int)PlayerPrefs.GetFloat ("race_time") % 60;
		// Best time and medal are read from per-race keys for the race just run, e.g.
		// "race_no7besttime".
		best_timeui.GetComponent<Text> ().text = " BEST TIME : " + (int)PlayerPrefs.GetFloat ("race_no" + currentraceid + "besttime") / 60 + " : " + (int)PlayerPrefs.GetFloat ("race_no" + currentraceid + "besttime") % 60;
		medal_earnedui.GetComponent<Text> ().text = " MEDAL EARNED : " +PlayerPrefs.GetString ("race_no" + currentraceid + "currentmedal");
		driverxp_earneduiui.GetComponent<Text> ().text = " DRIVER XP EARNED : " + PlayerPrefs.GetInt ("driver_xp");
		totalmoneyui.GetComponent<Text> ().text = "MONEY : " + PlayerPrefs.GetInt ("total_money");
		totaldriverxpui.GetComponent<Text> ().text = "DRIVER XP : " + PlayerPrefs.GetInt ("total_driverxp");
	}
	
	public void PauseGame(){
		menucanvas.SetActive (true);
		pausemenu_panel.SetActive (true);
		menu_bg.SetActive (true);
		totalmoneyui.SetActive (true);
		totaldriverxpui.SetActive (true);
		camtruck.SetActive (true);
		Pauseracestatus ();
		// Freezing timeScale stops physics and scaled-time gameplay. Game_man.paused is what
		// Backbut and Backtomainmenubut check to know they were reached from a race.
		Time.timeScale = 0.0f;
		Game_man.paused = true;
		AudioListener.pause = true;
	}
	
	public void Resumebut(){
		menucanvas.SetActive (false);
		pausemenu_panel.SetActive (false);
		menu_bg.SetActive (false);
		totalmoneyui.SetActive (false);
		totaldriverxpui.SetActive (false);
		camtruck.SetActive (false);
		Time.timeScale = 1.0f;
		Game_man.paused = false;
		// The in-race manager is told to resume. The menu music is paused, so only race audio
		// plays.
		GameObject.Find ("game_man").SendMessage ("Resumegame");
		AudioListener.volume=PlayerPrefs.GetFloat("soundvolume");
		AudioListener.pause = false;
		bgaudios.Pause();
	}
	
	public void Settingbut(){		
		settingmenu_panel.SetActive(true);
		mainmenu_panel.SetActive (false);
		pausemenu_panel.SetActive (false);
		soundsliderui.GetComponent<Slider> ().value = PlayerPrefs.GetFloat ("soundvolume");
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	public void Backbut(){
		settingmenu_panel.SetActive(false);
		// Settings can be opened from either the main menu or the pause menu, and Game_man.paused
		// picks which panel to return to.
		if (Game_man.paused) {
			pausemenu_panel.SetActive (true);
		} else {
			mainmenu_panel.SetActive (true);
		}
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void SoundSlider(){
		// The slider value is saved and applied straight to the global listener volume. Other
		// handlers reapply this saved value after pauses and restarts.
		PlayerPrefs.SetFloat("soundvolume",soundsliderui.GetComponent<Slider>().value);
		AudioListener.volume=PlayerPrefs.GetFloat("soundvolume");
	}

	public void SpeedometerkmToggle(){
		// The km and mile toggles are kept mutually exclusive. Whichever handler runs sets the
		// other toggle to the opposite state and stores the matching speedometer_type.
		if (kmtoggleui.GetComponent<Toggle> ().isOn) {
			miletoggleui.GetComponent<Toggle> ().isOn = false;
			PlayerPrefs.SetString ("speedometer_type", "km/h");
		} else {
			miletoggleui.GetComponent<Toggle> ().isOn = true;
			PlayerPrefs.SetString ("speedometer_type", "mile/h");
		}		
	}
	
	
	public void SpeedometermileToggle(){
		if (miletoggleui.GetComponent<Toggle> ().isOn) {
			kmtoggleui.GetComponent<Toggle> ().isOn = false;
			PlayerPrefs.SetString ("speedometer_type", "mile/h");
		} else {
			kmtoggleui.GetComponent<Toggle> ().isOn = true;
			PlayerPrefs.SetString ("speedometer_type", "km/h");
		}
	}

	public void QuitYesbut(){
		Application.Quit ();
		Debug.Log ("quit game");
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	public void QuitNobut(){
		quit_panel.SetActive (false);
		mainmenu_panel.SetActive (true);
		GetComponent<AudioSource> ().PlayOneShot (soundbut1);
	}
	
	public void DoubleupMoney(){
		// "dmoney" alternates on each call. A missing key counts as 1, so the first win offers
		// doubled money, the next offers doubled driver XP, and so on.
		if(!PlayerPrefs.HasKey("dmoney")){
			PlayerPrefs.SetInt("dmoney",1);
		}
		if(PlayerPrefs.GetInt("dmoney")==1){
			PlayerPrefs.SetInt("dmoney",0);
			doublemoney_panel.SetActive(true);
			doublemoney_panel.transform.FindChild("double text").gameObject.GetComponent<Text>().text="WATCH VIDEO TO DOUBLE UP EARNED MONEY ?";
		}else{
			PlayerPrefs.SetInt("dmoney",1);
			doublemoney_panel.SetActive(true);
			doublemoney_panel.transform.FindChild("double text").gameObject.GetComponent<Text>().text="WATCH VIDEO TO DOUBLE UP EARNED DRIVER XP ?";
		}
	}
	
	public void Watch_Videobut(){
		// Watched_video is passed as the callback to run after the rewarded video.
		Adservice.ShowRewardedVideo(Watched_video);
	}
	
	public void Watchlater_Videobut(){
		doublemoney_panel.SetActive(false);
	}
	
	public void Watched_video(){
		Watchlater_Videobut();
		// "dmoney" was just flipped by DoubleupMoney, so 0 means the money offer was the one
		// shown. The display shows twice the earned amount, and money_earned (or driver_xp) is
		// added to the stored total once more here.
		if(PlayerPrefs.GetInt("dmoney")==0){
			money_earnedui.GetComponent<Text>().text=" MONEY EARNED : "+PlayerPrefs.GetInt("money_earned")*2;
			PlayerPrefs.SetInt("total_money",PlayerPrefs.GetInt("total_money")+PlayerPrefs.GetInt("money_earned"));
			totalmoneyui.GetComponent<Text>().text="MONEY : "+PlayerPrefs.GetInt("total_money");
		}else{
			driverxp_earneduiui.GetComponent<Text>().text=" DRIVER XP EARNED : "+PlayerPrefs.GetInt("driver_xp")*2;
			PlayerPrefs.SetInt("total_driverxp",PlayerPrefs.GetInt("total_driverxp")+PlayerPrefs.GetInt("driver_xp"));
			totaldriverxpui.GetComponent<Text>().text="DRIVER XP : "+PlayerPrefs.GetInt("total_driverxp");
		}
		GetComponent<AudioSource> ().PlayOneShot (soundbut2);
	}
	
	/// <summary>
	/// Opens the app's store page through a market link.
	/// </summary>
	public void Ratebut(){
		Debug.Log("Rate");
		Application.OpenURL("market://details?id=com.TALRAVEL.tdrp");
	}
	
	public void Pauseracestatus(){
		// Position is shown against a fixed field size of 5. The medal target times come from
		// per-race PlayerPrefs keys and use the same minutes:seconds truncation as Gameoverstatus.
		pause_positionui.GetComponent<Text>().text=" CURRENT POSITION   "+Game_man.currentposition+" / "+5;
		pause_racetimeui.GetComponent<Text>().text=" RACE TIME   "+(int)Game_man.currracetime/60+" : "+(int)Game_man.currracetime%60;
		pause_besttimeui.GetComponent<Text>().text=" BEST TIME   "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"besttime")/60+" : "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"besttime")%60;
		pause_bronzeui.GetComponent<Text>().text=" BRONZE MEDAL TIME   "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"bronze")/60+" : "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"bronze")%60;
		pause_silverui.GetComponent<Text>().text=" SILVER MEDAL TIME   "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"silver")/60+" : "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"silver")%60;
		pause_goldui.GetComponent<Text>().text=" GOLD MEDAL TIME   "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"gold")/60+" : "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"gold")%60;
		pause_platinumui.GetComponent<Text>().text=" PLATINUM MEDAL TIME   "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"platinum")/60+" : "+(int)PlayerPrefs.GetFloat("race_no"+currentraceid+"platinum")%60;
	}
}
