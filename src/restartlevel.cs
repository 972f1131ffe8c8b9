/*
 * Runs the pause menu and the player's colour setting. Awake loads the saved colour into the
 * "ai3me" creature and sets Interf as the opposite of LevelStuff.mess. Update sets pause when
 * Escape, Return or Menu is pressed during play. While pause is 1, OnGUI shows BG, freezes time
 * and draws each menu button twice, once per skin offset by one pixel, so either copy acts on a
 * click. Once pause is 0 it hides BG.
 */
using UnityEngine;

public class restartlevel : MonoBehaviour {
	public GameObject LevelManager;
	[System.NonSerialized]
	public static int foo;
	/// <summary>
	/// Copied into the static foo on every Awake, so each scene load starts foo at 5.
	/// </summary>
	private int fooInit = 5;
	public float mycolVariablea;
	public float mycolVariableg;
	public float mycolVariableb;
	public int SWng = 220;
	public int SHng = 200;
	/// <summary>
	/// 1 while the menu is open; cleared only by Resume or by a scene load.
	/// </summary>
	public int pause = 0	;
	/// <summary>
	/// 1 while the colour palette is shown; a pick sets it back to 0 and closes the palette.
	/// </summary>
	public int colchang = 0	;
	public GameObject follEnn;
	public GameObject foll;
	public int ws = 0;
	
	/// <summary>
	/// Kept as the opposite of LevelStuff.mess: 1 when mess is 0, so the score label shows only
	/// while paused.
	/// </summary>
	public int Interf = 0;
	
	public string levelswitch;
	public GUISkin PointSkin;
	public GUISkin PointSkinShadow;
	public GameObject BG;
	public GameObject segmentObjhead;
	public GameObject segmentObjend;
	public GameObject segmentpar;
	public Texture2D colorPicker;
	public Color colorpick;
	
	public void Awake (){ //load the saved color
		var mainCamera = GameObject.Find("Main Camera");
			Highscore1 highscore = (Highscore1)mainCamera.GetComponent("Highscore1");

		// PlayerPrefs.GetFloat returns 0 for a missing key, so a first run reads black.
		mycolVariablea = PlayerPrefs.GetFloat("Player colora");
		mycolVariableg = PlayerPrefs.GetFloat("Player colorg");
		mycolVariableb = PlayerPrefs.GetFloat("Player colorb");
	// When all three channels are 0, the colour becomes pure red, so a first run never starts
	// black.
	if(mycolVariablea == 0 && mycolVariableb == 0 && mycolVariableg == 0)mycolVariablea =1;	
				var ai3me = GameObject.Find("ai3me");
			var mFollow = (mFollowai)ai3me.GetComponent(typeof(mFollowai));
		mFollow.EnnColl = new Color(mycolVariablea, mycolVariableg, mycolVariableb, 1);
			LevelManager = GameObject.Find("KeepThis");
		var Level  = (LevelStuff) LevelManager.GetComponent(typeof(LevelStuff));
		if(Level.mess == 0)Interf = 1; else Interf = 0;
		foo= fooInit;//init menu
	}
	public void Update(){

		// The keys only open the menu while time runs at 1, so they do nothing during a win screen
		// or an open menu.
		if ((Input.GetKeyDown(KeyCode.Escape)) && (Time.timeScale == 1))pause =1;
		if ((Input.GetKeyDown(KeyCode.Return)) && (Time.timeScale == 1))pause =1;
		if ((Input.GetKey(KeyCode.Menu)) && (Time.timeScale == 1))pause =1;
	
	}
	public void OnGUI () {

		if(pause == 1){
		BG.active = true; //menu on
				Time.timeScale = 0; //pause game
			GUI.skin = PointSkin;
		// This is the same layout formula as the win screen in mFollowai, so both menus line up at
		// any resolution.
		var xmain = (Screen.width /6* (Screen.width * 0.00125f));
		var ymain= (320* (Screen.height * 0.0021f));
		
		var Level  = (LevelStuff) LevelManager.GetComponent(typeof(LevelStuff));
			var Scr1 = (mFollowai)follEnn.GetComponent(typeof(mFollowai));
			var Scr2 = (mFollowai)foll.GetComponent(typeof(mFollowai));
			
			if(GUI.Button(new Rect(xmain + 50, ymain-10, 290, 120), "New Game")){  
				Application.LoadLevel(levelswitch);
				// New Game resets LevelCount to 1 after asking for the scene load; the reset lands
				// on the LevelStuff object that survives the load.
				Level.LevelCount = 1;
			}
				GUI.skin = PointSkinShadow;
				if(GUI.Button(new Rect(xmain + 51, ymain-10, 290, 120), "New Game")){  
				Application.LoadLevel(levelswitch);
				Level.LevelCount = 1;
			}
			GUI.skin = PointSkin;
			
			if(GUI.Button(new Rect(xmain + 15, ymain-290, 350, 120), "Clear Score"))
				Level.ClearHS();
				
				GUI.skin = PointSkinShadow;
				if(GUI.Button(new Rect(xmain + 16, ymain-290, 350, 120), "Clear Score"))
				Level.ClearHS();
			GUI.skin = PointSkin;
			
			
			if(GUI.Button(new Rect(xmain - 20, ymain+60, 450, 120), "Rate this if you like"))
           	Application.OpenURL("https://apps.example/details?id=com.example.centipede");
			GUI.skin = PointSkinShadow;
			if(GUI.Button(new Rect(xmain - 19, ymain+60, 450, 120), "Rate this if you like")){
			}
				GUI.skin = PointSkin;
			
			if(GUI.Button(new Rect(xmain + 65, ymain-360, 250, 120), "Resume")){
				Time.timeScale =1;
				pause = 0;	
			}
				GUI.skin = PointSkinShadow;
				if(GUI.Button(new Rect(xmain + 66, ymain-360, 250, 120), "Resume")){
					Time.timeScale =1;
				pause = 0;	
			}
				GUI.skin = PointSkin;


			// Only one of Off or On is drawn, chosen by Interf. A click flips Interf,
			// LevelStuff.mess and both creatures' interfShow together, so all four stay in step.
			if(Interf == 1)//interface change with buttons(3 combo) will be off
			if(GUI.Button(new Rect(xmain + 300, ymain-80, 110, 120), "Off"))
			if(Interf == 1){  
				Interf = 0;Level.mess = 1;Scr1.interfShow = 1;Scr2.interfShow = 1;
			}
			else{
				Interf = 1;Level.mess = 0;Scr1.interfShow = 0;Scr2.interfShow = 0;
			}

			if(Interf == 0)//interface change with buttons(3 combo) will be on
			if(GUI.Button(new Rect(xmain + 300, ymain-80, 110, 120), "On"))
			if(Interf == 1){  
				Interf = 0;Level.mess = 1;Scr1.interfShow = 1;Scr2.interfShow = 1;
			}
			else{
				Interf = 1;Level.mess = 0;Scr1.interfShow = 0;Scr2.interfShow = 0;
			}
			// This is written on every menu pass, so Level.messy reads 0 for as long as the menu
			// stays open.
			Level.messy = 0;
			if(GUI.Button(new Rect(xmain -50, ymain-80, 380, 120), "Interface"))//button to change
			if(Interf == 1){  
				Interf = 0;Level.mess = 1;Scr1.interfShow = 1;Scr2.interfShow = 1;
	
			}
			else{
				Interf = 1;Level.mess = 0;Scr1.interfShow = 0;Scr2.interfShow = 0;
			}
			var mainCamera = GameObject.Find("Main Camera");
			GUI.skin = PointSkin;
			Highscore1 highscore = (Highscore1)mainCamera.GetComponent("Highscore1");
			// WorldScores fetches online scores and sets highscore.ss only while ws is 0.
			if(GUI.Button(new Rect(xmain, ymain-220, 380, 120), "WorldScores") && ws == 0){
				highscore.GetOnlineScore();//load worldscores
				highscore.ss = 1;
			}
				GUI.skin = PointSkinShadow;
				if(GUI.Button(new Rect(xmain + 1, ymain-220, 380, 120), "WorldScores") && ws == 0){
				highscore.GetOnlineScore();
				highscore.ss = 1;
			}
			GUI.skin = PointSkin;
			// Both copies of the Change Color button only set colchang, so the palette first
			// appears on the next GUI pass.
			if(GUI.Button(new Rect(xmain , ymain-150, 380, 120), "Change Color") && colchang == 0)//button to change
			colchang = 1;
				GUI.skin = PointSkinShadow;
				if(GUI.Button(new Rect(xmain +1, ymain-150, 380, 120), "Change Color") && colchang == 0)//button to change
			colchang = 1;

			if(colchang == 1){
				var ai3me = GameObject.Find("ai3me");
			var mFollow = (mFollowai)ai3me.GetComponent(typeof(mFollowai));

			// RepeatButton reports true while the palette is held down, and the offset click
			// position picks which pixel of colorPicker is read.
			if (GUI.RepeatButton (new Rect (150, 0, 256, 128),colorPicker)) {
				colchang = 0;
					//image for palette color choosing
				var ph = Event.current.mousePosition;
				var xx = 110+ph.x+3;
				var yy = 0-ph.y-1;
				var cenColor = colorPicker.GetPixel((int)xx,(int)yy);
				colorpick = cenColor;
				mFollow.EnnColl = cenColor; //own color
				mycolVariablea = cenColor.r;
				mycolVariableg = cenColor.g;
				mycolVariableb = cenColor.b;
					// The pick is saved under the same three keys Awake reads, so it survives a
					// restart.
					PlayerPrefs.SetFloat("Player colora", mycolVariablea);//save your color
					PlayerPrefs.SetFloat("Player colorg", mycolVariableg);
					PlayerPrefs.SetFloat("Player colorb", mycolVariableb);
		Component[] endRenderers = segmentObjend.GetComponentsInChildren(typeof(Renderer));//apply color for trail
		for(var an = 0; an < endRenderers.Length; an++)endRenderers[an].renderer.material.color = cenColor;
				Component[] headRenderers = segmentObjhead.GetComponentsInChildren(typeof(Renderer));//apply color for eye
				for(var a = 0; a < headRenderers.Length; a++)headRenderers[a].renderer.material.color = cenColor;
					Component[] segmentRenderers = segmentpar.GetComponentsInChildren(typeof(Renderer));	
					// This loop expects segmentpar to hold at least objects*2+2 renderers, each
					// with a MeshColor and a LineRenderer. The count follows the creature's
					// current length.
					for(var a2 = 0; a2 < mFollow.objects*2+2; a2++){
			MeshColor mc = (MeshColor)segmentRenderers[a2].GetComponent(typeof(MeshColor));
					mc.scx = cenColor.r;
					mc.scy = cenColor.g;
					mc.scz =cenColor.b;
					mc.Recolor();//apply color for segments
					((LineRenderer)segmentRenderers[a2].GetComponent(typeof(LineRenderer))).material.color = cenColor;//apply color for thin line connecting segments

				}
			}
			}
	// Shadow copies of the interface buttons sit one pixel right and toggle the same four values
	// as the copies above.
	GUI.skin = PointSkinShadow;
	if(Interf == 1)//interface change with buttons(3 combo) will be off
			if(GUI.Button(new Rect(xmain + 301, ymain-80, 110, 120), "Off"))
			if(Interf == 1){  
				Interf = 0;Level.mess = 1;Scr1.interfShow = 1;Scr2.interfShow = 1;
			}
			else{
				Interf = 1;Level.mess = 0;Scr1.interfShow = 0;Scr2.interfShow = 0;
			}

			if(Interf == 0)//interface change with buttons(3 combo) will be on
			if(GUI.Button(new Rect(xmain + 301, ymain-80, 110, 120), "On"))
			if(Interf == 1){  
				Interf = 0;Level.mess = 1;Scr1.interfShow = 1;Scr2.interfShow = 1;
			}
			else{
				Interf = 1;Level.mess = 0;Scr1.interfShow = 0;Scr2.interfShow = 0;
			}
			
			
		if(GUI.Button(new Rect(xmain-50+1, ymain-80, 380, 120), "Interface"))//button to change
			if(Interf == 1){  
				Interf = 0;Level.mess = 1;Scr1.interfShow = 1;Scr2.interfShow = 1;
			}
			else{
				Interf = 1;Level.mess = 0;Scr1.interfShow = 0;Scr2.interfShow = 0;
			}
			
			
			
		}else BG.active = false;
	}
}
