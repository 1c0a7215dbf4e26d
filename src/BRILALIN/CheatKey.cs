/*
 * Debug controls for the fight scene. Each frame, Update maps function keys and letter keys to
 * calls on the FightGameFlow found on the FightScript object. OnGUI draws a grid of on-screen
 * buttons that make the same kind of calls. Start must find that object first, because MainThread
 * is used without any null check. Some keys pair an effect with Play(), while the buttons call the
 * effect alone and leave Play and Stop to separate buttons in the lower right corner.
 */
using System;
using BRILALIN;
using UnityEngine;
using System.Runtime.InteropServices;

namespace BRILALIN
{
	public class CheatKey : MonoBehaviour {
		// 作弊按鍵指標
		private FightGameFlow MainThread = null;
		void Start ()
		{
			// The object is looked up by name once; if GameObject.Find returns null, the
			// GetComponent call on it throws and MainThread stays null.
			MainThread = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
		}
		
		void Update () {
			// F6 is tested here and again further down, so one press both toggles the debug
			// console and calls Wind.
			if (Input.GetKeyDown(KeyCode.F6)) {
				DebugConsole.IsOpen = !(DebugConsole.IsOpen);
			}
			if (Input.GetKeyDown(KeyCode.F7)) {
				MainThread.Rock();
			}
			if (Input.GetKeyDown(KeyCode.F8)) {
				MainThread.Shock();
			}
			if (Input.GetKeyDown(KeyCode.F9)) {
				MainThread.Rotate(true);
			}
			if (Input.GetKeyDown(KeyCode.F10)) {
				MainThread.Lose();
			}
			if (Input.GetKeyDown(KeyCode.F11)) {
				MainThread.Growing();
			}
			if (Input.GetKeyDown(KeyCode.F1)) {
				// F1, F2 and F3 set up their effect and then call Play in the same frame.
				MainThread.FightIn();
				MainThread.Play();
			}
			if (Input.GetKeyDown(KeyCode.F12)) {
				MainThread.Fire();
			}
			if (Input.GetKeyDown(KeyCode.F2)) {
				MainThread.MonkeyStick();
				MainThread.Play();
			}
			if (Input.GetKeyDown(KeyCode.F3)) {
				MainThread.SpiderPoison();
				MainThread.Play();
			}
			if (Input.GetKeyDown(KeyCode.F5)) {
				// The Base UI object is activated, and then a new copy of the IcePanel resource is
				// parented under it.
				FightResourceManager.Instance.GetUIGameObject(UIObjList.Base).SetActive(true);
				GameObject go = Instantiate(Resources.Load("IcePanel")) as GameObject;
				go.transform.parent = FightResourceManager.Instance.GetUIGameObject(UIObjList.Base).transform;
				// The int overload of Random.Range excludes its upper bound, so local x falls in
				// 100..299 and y in -60..59 around the point (200, 0).
				go.transform.localPosition = new Vector3( 200 + UnityEngine.Random.Range(-100, 100), 0 + UnityEngine.Random.Range(-60, 60) , 0);
				go.transform.localScale = new Vector3(0.3f ,0.3f , 0.3f);
				go.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
			}
			if (Input.GetKeyDown(KeyCode.F6)) {
				MainThread.Wind();
			}
			if (Input.GetKeyDown(KeyCode.D)) {
				// Letter keys only set which enemy ShowEnemyName holds; they call nothing else
				// here.
				MainThread.ShowEnemyName = State_OpenGameObject.ObjectName.Dragon;
			}
			if (Input.GetKeyDown(KeyCode.S)) {
				MainThread.ShowEnemyName = State_OpenGameObject.ObjectName.Spider;
			}
			if (Input.GetKeyDown(KeyCode.T)) {
				MainThread.ShowEnemyName = State_OpenGameObject.ObjectName.ThreeEye;
			}
			if (Input.GetKeyDown(KeyCode.P)) {
				MainThread.ShowEnemyName = State_OpenGameObject.ObjectName.Princess;
			}
		}
		
		/// <summary>
		/// GUI.Button returns true only on the event that completes a click, so each click fires
		/// its call once even though OnGUI can run several times per frame. Buttons are 100-pixel
		/// cells in columns at x 5, 105, 205, 305, 405 and 505, stepping down from y 100.
		/// </summary>
		void OnGUI()
		{
			if (GUI.Button(new Rect(5, 100, 100, 100), "SpiderPoison")) {
				MainThread.SpiderPoison();
			}
			if (GUI.Button(new Rect(5, 200, 100, 100), "In")) {
				MainThread.FightIn();
			}
			if (GUI.Button(new Rect(5, 300, 100, 100), "Fight")) {
				MainThread.MonkeyStick();
			}
			if (GUI.Button(new Rect(5, 400, 100, 100), "Ice")) {
				MainThread.Ice();
			}
			if (GUI.Button(new Rect(5, 500, 100, 100), "Lose")) {
				MainThread.Lose();
			}
			if (GUI.Button(new Rect(105, 500, 100, 100), "MonkeyLose")) {
				MainThread.MonkeyLose();
			}

			if (GUI.Button(new Rect(205, 100, 100, 100), "Fire")) {
				MainThread.Fire();
			}
			if (GUI.Button(new Rect(205, 200, 100, 100), "Wind")) {
				MainThread.Wind();
			}
			if (GUI.Button(new Rect(205, 300, 100, 100), "EnemyHit")) {
				MainThread.EnemyHit();
			}
			if (GUI.Button(new Rect(205, 400, 100, 100), "MonkeyHit")) {
				MainThread.MonkeyHit();
			}
			if (GUI.Button(new Rect(205, 500, 100, 100), "ThreeWind")) {
				MainThread.ThreeWind();
			}
			
			if (GUI.Button(new Rect(305, 100, 100, 100), "Normal")) {
				MainThread.Normal();
			}
			if (GUI.Button(new Rect(305, 200, 100, 100), "EnemyNormal")) {
				MainThread.EnemyNormal();
			}
			if (GUI.Button(new Rect(305, 300, 100, 100), "Win")) {
				MainThread.Win();
			}
			if (GUI.Button(new Rect(305, 400, 100, 100), "StickMore")) {
				MainThread.MonkeyStickMore();
			}
			
			if (GUI.Button(new Rect(405, 100, 100, 100), "MonkeyMad")) {
				MainThread.MonkeyMad();
			}
			if (GUI.Button(new Rect(405, 200, 100, 100), "MadRewind")) {
				MainThread.MonkeyMadRewind();
			}
			
			if (GUI.Button(new Rect(505, 100, 100, 100), "ScratchR")) {
				MainThread.MonkeyScratchR();
			}
			if (GUI.Button(new Rect(505, 200, 100, 100), "ScratchL")) {
				MainThread.MonkeyScratchL();
			}
			// These three buttons are anchored to the bottom right at x = width - 205, with y
			// stepping up from height - 200; on a 1920x1080 screen Play sits at (1715, 880).
			if (GUI.Button(new Rect(Screen.width-205, Screen.height-200, 100, 100), "Play")) {
				MainThread.Play();
			}
			if (GUI.Button(new Rect(Screen.width-205, Screen.height-300, 100, 100), "Stop")) {
				MainThread.Stop();
			}
			if (GUI.Button(new Rect(Screen.width-205, Screen.height-400, 100, 100), "Close")) {
				// Application.Quit ends a built player and is ignored in the editor.
				Application.Quit();
			}
			if (GUI.Button(new Rect(405, 400, 100, 100), "EnemyGray")) {
				MainThread.EnemyGray();
			}
			if (GUI.Button(new Rect(505, 400, 100, 100), "MonkeyGray")) {
				MainThread.MonkeyGray();
			}
		}
	}
}
