// The start program: does the engine's part. It builds the menu scene as the editor holds it and a
// race scene's objects when one loads, runs frames, takes a player's typed lines and shows what is
// on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Holds the built objects by name and turns typed lines into messages and frames; Build must run
/// before Enter or Screen, since it sets menuman and objects.
/// </summary>
public static class Launcher
{
	public static Menuman menuman;
	/// <summary>
	/// Every object Make created, by name; a later Make with the same name replaces the entry, so
	/// after a race scene loads, lookups reach its new objects.
	/// </summary>
	static Dictionary<string,GameObject> objects;
	/// <summary>
	/// One price per garage truck, index i for truck i+1; its length sets how many truck panels
	/// Build makes.
	/// </summary>
	static int[] truckprices={0,800,1500};
	
	static void Main(string[] args){
		Console.Write(Build(args.Length>0 ? args[0] : "playerprefs.txt"));
		string line;
		while(!Application.quitted && (line=Console.ReadLine())!=null){
			if(Console.IsInputRedirected){
				Console.WriteLine("> "+line);
			}
			// A bad line, such as wait with no number or steer before a truck exists, throws; Main
			// prints it after a question mark and reads on.
			try{
				Console.Write(Enter(line));
			}catch(Exception e){
				Console.WriteLine("? "+e.Message);
			}
		}
	}
	
	// The menu scene, then its first frame.
	public static string Build(string prefsfile){
		// Invariant culture makes float.Parse and the printed slider values and volumes use a
		// point, as in volume 0.5.
		CultureInfo.CurrentCulture=CultureInfo.InvariantCulture;
		// Reset empties GameObject.all, so it has to come before any Make.
		Engine.Reset("menu");
		PlayerPrefs.Open(prefsfile);
		// SceneManager.Step calls this with the scene's name when a load completes, after dropping
		// every object not kept, so Buildrace fills the new scene.
		SceneManager.onload=Buildrace;
		objects=new Dictionary<string,GameObject>();
		GameObject menu=Make("menu",null);
		menu.AddComponent<AudioSource>();
		menuman=menu.AddComponent<Menuman>();
		Make("camtruck",menu);
		GameObject canvas=Make("menucanvas",null);
		Make("menu_bg",canvas);
		Make("mainmenu_panel",canvas);
		GameObject circuits=Make("circuit_panel",canvas,false);
		menuman.race_panels=Enumerable.Range(1,20).Select(i => Make("race_panel "+i,circuits)).ToArray();
		Make("changeracenextuibut",circuits).AddComponent<Button>();
		Make("changeraceprevuibut",circuits).AddComponent<Button>();
		Labels(Make("gameover_panel",canvas,false),"racewinorlooseui,money_earnedui,race_timeui,best_timeui,medal_earnedui,driverxp_earneduiui");
		GameObject garage=Make("garage_panel",canvas,false);
		menuman.truck_panels=Enumerable.Range(1,truckprices.Length).Select(i => Labels(garage,"truck_panel "+i)).ToArray();
		// Truck_panel.Start writes the price to PlayerPrefs on the first frame its object is
		// active in the hierarchy, which, under the inactive garage, is when the garage is first
		// shown.
		for(int i=0;i<truckprices.Length;i++){
			Truck_panel truck=menuman.truck_panels[i].AddComponent<Truck_panel>();
			truck.truckid=i+1;
			truck.price=truckprices[i];
		}
		Make("changetrucknextuibut",garage).AddComponent<Button>();
		Make("changetruckprevuibut",garage).AddComponent<Button>();
		Labels(Make("pausemenu_panel",canvas,false),"pause_positionui,pause_racetimeui,pause_besttimeui,pause_bronzeui,pause_silverui,pause_goldui,pause_platinumui");
		GameObject settings=Make("settingmenu_panel",canvas,false);
		Make("soundsliderui",settings).AddComponent<Slider>();
		Make("kmtoggleui",settings).AddComponent<Toggle>().isOn=true;
		Make("miletoggleui",settings).AddComponent<Toggle>();
		Make("quit_panel",canvas,false);
		Labels(Make("doublemoney_panel",canvas,false),"double text");
		Make("loading_bar image",Make("loadingui",canvas,false)).AddComponent<Image>();
		Labels(canvas,"totalmoneyui,totaldriverxpui");
		// Each public GameObject field declared on Menuman takes the object of the same name, so a
		// field with no such object makes Build throw KeyNotFoundException; the GameObject[]
		// fields are filled above.
		foreach(var field in typeof(Menuman).GetFields().Where(f => f.FieldType==typeof(GameObject) && f.DeclaringType==typeof(Menuman))){
			field.SetValue(menuman,objects[field.Name]);
		}
		menuman.soundbut1=new AudioClip();
		menuman.soundbut2=new AudioClip();
		Engine.Frame();
		return Screen();
	}
	
	// A race scene's own objects, and the medal times it holds for the circuit.
	static void Buildrace(string scenename){
		Game_man man=Make("game_man",null).AddComponent<Game_man>();
		man.raceui=new GameObject[]{ Make("race_hud",null) };
		GameObject truck=Make("truck",null);
		Mudguard mudguard=Make("mudguard",truck).AddComponent<Mudguard>();
		mudguard.carController=truck.AddComponent<CarController>();
		// The mudguard starts turned 30 degrees, the base that Yaw reads before any steering.
		mudguard.transform.localRotation=Quaternion.Euler(0,30,0);
		string[] medals={"bronze","silver","gold","platinum"};
		for(int i=0;i<medals.Length;i++){
			// Medal times fall 30 seconds a step: bronze 240, silver 210, gold 180, platinum
			// 240-30*3=150, under keys like race_no1platinum.
			PlayerPrefs.SetFloat("race_no"+Menuman.currentraceid+medals[i],240-30*i);
		}
	}
	
	/// <summary>
	/// The GameObject constructor adds o to GameObject.all, so creation order is the order Screen
	/// shows roots and children and the order Frame runs scripts.
	/// </summary>
	static GameObject Make(string name,GameObject parent,bool active=true){
		GameObject o=new GameObject(name);
		if(parent!=null){
			o.transform.parent=parent.transform;
		}
		o.SetActive(active);
		objects[name]=o;
		return o;
	}
	
	// Text objects under parent, by their comma-separated names; the last is returned.
	static GameObject Labels(GameObject parent,string names){
		GameObject o=null;
		foreach(string name in names.Split(',')){
			o=Make(name,parent);
			o.AddComponent<Text>();
		}
		return o;
	}
	
	// One typed line, then a frame (wait N: N seconds of frames); returns the screen.
	public static string Enter(string line){
		string[] words=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
		int frames=1;
		switch(words.Length>0 ? words[0] : ""){
		case "": break;
		case "esc": Input.keysdown.Add(KeyCode.Escape); break;
		case "wait": frames=(int)Math.Round(float.Parse(words[1])*10); break;
		case "volume":
			// The slider holds only its value, so the menu's handler is called by hand, as the
			// toggles' are below.
			objects["soundsliderui"].GetComponent<Slider>().value=float.Parse(words[1]);
			menuman.SoundSlider();
			break;
		case "km":
			objects["kmtoggleui"].GetComponent<Toggle>().isOn^=true;
			menuman.SpeedometerkmToggle();
			break;
		case "mile":
			objects["miletoggleui"].GetComponent<Toggle>().isOn^=true;
			menuman.SpeedometermileToggle();
			break;
		case "race":
			Game_man.currentposition=int.Parse(words[1]);
			// race P only sets the position; race P win money xp medal also finishes the race, any
			// word but win counting as a loss, and needs all six words.
			if(words.Length>2){
				Finish(words[2]=="win",int.Parse(words[3]),int.Parse(words[4]),words[5]);
			}
			break;
		case "steer": GameObject.Find("truck").GetComponent<CarController>().CurrentSteerAngle=float.Parse(words[1]); break;
		// Any other word is a message to the menu object's scripts; a word that no script has as a
		// parameterless method logs a no-receiver error.
		default: menuman.gameObject.SendMessage(words[0]); break;
		}
		for(int i=0;i<frames;i++){
			Engine.Frame();
		}
		return Screen();
	}
	
	// What the race scene leaves when the truck crosses the line.
	static void Finish(bool win,int money,int xp,string medal){
		string race="race_no"+Menuman.currentraceid;
		Game_man.finished=true;
		Game_man.racewin=win;
		PlayerPrefs.SetInt("money_earned",money);
		PlayerPrefs.SetInt("driver_xp",xp);
		PlayerPrefs.SetInt("total_money",PlayerPrefs.GetInt("total_money")+money);
		PlayerPrefs.SetInt("total_driverxp",PlayerPrefs.GetInt("total_driverxp")+xp);
		PlayerPrefs.SetFloat("race_time",Game_man.currracetime);
		if(!PlayerPrefs.HasKey(race+"besttime") || Game_man.currracetime<PlayerPrefs.GetFloat(race+"besttime")){
			PlayerPrefs.SetFloat(race+"besttime",Game_man.currracetime);
		}
		PlayerPrefs.SetString(race+"currentmedal",medal);
	}
	
	// The shown objects as a tree, with what each shows, then what the engine logged.
	public static string Screen(){
		StringBuilder screen=new StringBuilder();
		foreach(GameObject o in GameObject.all.Where(o => o.transform.parent==null)){
			Show(o,"",screen);
		}
		foreach(string log in Debug.logged){
			screen.AppendLine("log: "+log);
		}
		Debug.logged.Clear();
		if(Application.quitted){
			screen.AppendLine("quit");
		}
		return screen.ToString();
	}
	
	static void Show(GameObject o,string indent,StringBuilder screen){
		if(!o.activeSelf){
			return;
		}
		screen.Append(indent+o.name);
		foreach(Component c in o.components){
			screen.Append(c switch {
				Text t => " \""+t.text+"\"",
				Button b when !b.interactable => " (greyed)",
				Slider s => " at "+s.value,
				Toggle t => t.isOn ? " on" : " off",
				Image i => " filled "+i.fillAmount,
				AudioSource a => (a.isPlaying ? " music playing" : " music off")+", volume "+AudioListener.volume+(AudioListener.pause ? ", all sound paused" : ""),
				Mudguard m => " turned "+Yaw(m.transform.localRotation)+" degrees",
				_ => ""
			});
		}
		screen.AppendLine();
		foreach(Transform child in o.transform.children){
			Show(child.gameObject,indent+"  ",screen);
		}
	}
	
	// The turn about the y axis, in degrees.
	public static int Yaw(Quaternion q){
		// For a pure turn θ about y, w=cos(θ/2) and y=sin(θ/2), so atan2 takes sin θ over cos θ
		// and gives θ; Euler(0,30,0) reads 30.
		return (int)Math.Round(Math.Atan2(2*(q.w*q.y+q.x*q.z),1-2*(q.x*q.x+q.y*q.y))*180/Math.PI);
	}
}
