// Stand-in for the Unity engine, which can't run here: only the members that src/ and the start
// program call, doing their work in plain .NET. Engine is the stand-in's own frame step, the part
// of the engine's player loop that the start program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Globalization;

namespace UnityEngine
{
	public class Object {
		// The object and its children outlive a scene change.
		public static void DontDestroyOnLoad(Object target){
			((GameObject)target).kept=true;
		}
	}

	public class GameObject : Object {
		public static List<GameObject> all=new List<GameObject>();
		public string name;
		public Transform transform;
		internal List<Component> components=new List<Component>();
		internal bool kept;
		bool active=true;

		public GameObject(string name){
			this.name=name;
			transform=AddComponent<Transform>();
			all.Add(this);
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent==null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool survivesload { get { return kept || (transform.parent!=null && transform.parent.gameObject.survivesload); } }
		public void SetActive(bool value){ active=value; }
		public T GetComponent<T>(){ return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new() {
			T component=new T();
			component.gameObject=this;
			components.Add(component);
			return component;
		}
		// Calls the method on each of the object's scripts, private ones too.
		public void SendMessage(string methodname){
			bool received=false;
			foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()){
				received|=Engine.Send(script,methodname);
			}
			if(!received){
				Debug.LogError("SendMessage "+methodname+" has no receiver!");
			}
		}
		// Active objects only.
		public static GameObject Find(string name){
			return all.FirstOrDefault(o => o.name==name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>(){ return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		Transform parentof;
		internal List<Transform> children=new List<Transform>();
		public Quaternion localRotation=new Quaternion(0,0,0,1);
		public Transform parent {
			get { return parentof; }
			set { parentof=value; value.children.Add(this); }
		}
		public Transform FindChild(string name){ return children.FirstOrDefault(c => c.gameObject.name==name); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<(float due,string methodname)> invokes=new List<(float,string)>();
		internal List<(float due,IEnumerator routine)> coroutines=new List<(float,IEnumerator)>();
		// Invokes and coroutines run on scaled time.
		public void Invoke(string methodname,float time){ invokes.Add((Time.time+time,methodname)); }
		public void StartCoroutine(string methodname){
			Resume((IEnumerator)GetType().GetMethod(methodname,Engine.anymethod,Type.EmptyTypes).Invoke(this,null));
		}
		internal void Resume(IEnumerator routine){
			if(routine.MoveNext()){
				WaitForSeconds wait=routine.Current as WaitForSeconds;
				coroutines.Add((Time.time+(wait==null?0:wait.seconds),routine));
			}
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds){ this.seconds=seconds; }
	}

	public struct Quaternion {
		public float x,y,z,w;
		public Quaternion(float x,float y,float z,float w){ this.x=x; this.y=y; this.z=z; this.w=w; }
		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler(float x,float y,float z){ return Axis(0,1,0,y)*Axis(1,0,0,x)*Axis(0,0,1,z); }
		static Quaternion Axis(float ax,float ay,float az,float degrees){
			float half=degrees*MathF.PI/360f, sin=MathF.Sin(half);
			return new Quaternion(ax*sin,ay*sin,az*sin,MathF.Cos(half));
		}
		public static Quaternion operator *(Quaternion a,Quaternion b){
			return new Quaternion(a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y, a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,
				a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w, a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
		}
	}

	public static class Time {
		public static float timeScale=1.0f;
		public static float time;
		// A frame of the stand-in lasts a tenth of a second.
		public static float deltaTime { get { return 0.1f*timeScale; } }
	}

	// Kept in a file between starts, as a device keeps it.
	public static class PlayerPrefs {
		static Dictionary<string,string> prefs=new Dictionary<string,string>();
		static string path;
		public static void Open(string file){
			path=file;
			prefs=File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t',2)).ToDictionary(kv => kv[0],kv => kv[1]) : new Dictionary<string,string>();
		}
		public static bool HasKey(string key){ return prefs.ContainsKey(key); }
		public static int GetInt(string key){ int.TryParse(GetString(key),out int value); return value; }
		public static float GetFloat(string key){ float.TryParse(GetString(key),NumberStyles.Float,CultureInfo.InvariantCulture,out float value); return value; }
		public static string GetString(string key){ return prefs.TryGetValue(key,out string value) ? value : ""; }
		public static void SetInt(string key,int value){ SetString(key,value.ToString()); }
		public static void SetFloat(string key,float value){ SetString(key,value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key,string value){
			prefs[key]=value;
			File.WriteAllLines(path,prefs.Select(kv => kv.Key+"\t"+kv.Value));
		}
	}

	public static class AudioListener {
		public static float volume=1.0f;
		public static bool pause;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }
		public void Play(){ isPlaying=true; }
		public void Pause(){ isPlaying=false; }
		public void Stop(){ isPlaying=false; }
		public void PlayOneShot(AudioClip clip){ }
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static HashSet<KeyCode> keysdown=new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key){ return keysdown.Contains(key); }
	}

	public static class Debug {
		public static List<string> logged=new List<string>();
		public static void Log(object message){ logged.Add(message.ToString()); }
		public static void LogError(object message){ logged.Add("error: "+message); }
	}

	public static class Application {
		public static bool quitted;
		public static void Quit(){ quitted=true; }
		public static void OpenURL(string url){ Debug.Log("opened "+url); }
	}

	public static class Resources {
		public static void UnloadUnusedAssets(){ }
	}

	public class AsyncOperation {
		public float progress;
		public bool isDone;
	}

	// The stand-in's player loop, driven by the start program.
	public static class Engine {
		internal const BindingFlags anymethod=BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance;

		public static void Reset(string scenename){
			GameObject.all.Clear();
			SceneManagement.SceneManager.Reset(scenename);
			Time.time=0;
			Debug.logged.Clear();
			Input.keysdown.Clear();
			Application.quitted=false;
		}

		// Each script's Start once, the first frame its object is active, then Update of the active
		// scripts, the Invokes and coroutines that are due, then the keys of this frame cleared.
		public static void Frame(){
			Time.time+=Time.deltaTime;
			SceneManagement.SceneManager.Step();
			List<MonoBehaviour> scripts=GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour script in scripts.Where(s => !s.started && s.gameObject.activeInHierarchy).ToList()){
				script.started=true;
				Send(script,"Start");
			}
			foreach(MonoBehaviour script in scripts.Where(s => s.started)){
				if(script.gameObject.activeInHierarchy){
					Send(script,"Update");
				}
			}
			foreach(MonoBehaviour script in scripts){
				foreach(var call in script.invokes.Where(i => i.due<=Time.time).ToList()){
					script.invokes.Remove(call);
					Send(script,call.methodname);
				}
				foreach(var call in script.coroutines.Where(c => c.due<=Time.time).ToList()){
					script.coroutines.Remove(call);
					script.Resume(call.routine);
				}
			}
			Input.keysdown.Clear();
		}

		// A script's exception is logged and the frame goes on, as in the engine.
		internal static bool Send(MonoBehaviour script,string methodname){
			MethodInfo method=script.GetType().GetMethod(methodname,anymethod,Type.EmptyTypes);
			try{
				method?.Invoke(script,null);
			}catch(TargetInvocationException e){
				Debug.LogError(e.InnerException.GetType().Name+": "+e.InnerException.Message);
			}
			return method!=null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		// Builds a scene's own objects when it has loaded, as its scene file would hold them.
		public static Action<string> onload;
		static string active;
		static List<(string name,AsyncOperation load)> loading=new List<(string,AsyncOperation)>();

		internal static void Reset(string scenename){
			active=scenename;
			loading.Clear();
		}
		public static Scene GetActiveScene(){ return new Scene{ name=active }; }
		public static AsyncOperation LoadSceneAsync(string name){
			AsyncOperation load=new AsyncOperation();
			loading.Add((name,load));
			return load;
		}
		// Each load replaces the loaded scene, so the scene asked for is always the last one loaded.
		public static bool UnloadScene(string name){
			Debug.LogError("Unloading the last loaded scene "+name+" is not supported");
			return false;
		}
		// Progress rises a quarter a frame; when done, the loaded scene's objects replace all but
		// those kept by DontDestroyOnLoad.
		internal static void Step(){
			foreach(var scene in loading.ToList()){
				scene.load.progress+=0.25f;
				if(scene.load.progress>=1f){
					loading.Remove(scene);
					GameObject.all.RemoveAll(o => !o.survivesload);
					active=scene.name;
					onload(scene.name);
					scene.load.isDone=true;
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Component { public float fillAmount; }
	public class Text : Component { public string text=""; }
	public class Button : Component { public bool interactable=true; }
	public class Slider : Component { public float value; }
	public class Toggle : Component { public bool isOn; }
}
