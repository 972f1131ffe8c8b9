/*
 * Makes a chain of segments follow a moving point, and keeps score and the win screen for one
 * creature. Update moves MouseWorldPos to brain's x and y, respawns the head there, then calls
 * dragSegment from the front segment to the back, so each segment chases the spot the one ahead of
 * it has just taken. The x and y arrays and obj (allocated in Start, which must run first) hold
 * that chain; eat and eaten rebuild it at a new length and change t. OnGUI reads t against
 * TargetScore and passes wins, names and level counts to the LevelStuff component on the
 * "KeepThis" object.
 */
using UnityEngine;
public class mFollowai : MonoBehaviour {

	public string levelswitch;
	public GameObject LevelManager;
	public string guimessage;
	public string guimessagePlayer;
	public GUISkin PointSkin;
	public int kop = 1;
	public AudioClip eatsound;
	public GUISkin PointSkinShadow;


	public int xgui =10;
	public int ygui =10;
	/// <summary>
	/// Set to 1 after the first Level.Scoring call of a win, so OnGUI, which runs many times per
	/// frame, submits the score only once.
	/// </summary>
	public int scored;
	public int TargetScore = 50;
	public int scoreOntime; //record if the scoring is done once
	public int SWng = 220;
	public int SHng = 200;
	/// <summary>
	/// Copied from LevelStuff.mess in Start and rewritten by the pause menu; 1 keeps the score
	/// label on screen during play, 0 shows it only while time is frozen.
	/// </summary>
	public int interfShow;
	public int messy = 1;
	
	public Transform head;
	private Transform headInstance; //this frame's head instance
	public GameObject brain;
	public GameObject MouseWorldPos;
		
	/// <summary>
	/// Each segment's position is kept between frames, so every drag starts from where that segment
	/// stood last frame.
	/// </summary>
	private float[] x;
	private float[] y;
	public int t; //score
	public Color EnnColl = new Color(.5f, .5f, 1, 1);//color for this pc
	public int objects = 20; //number of pieces in centipede
    public GameObject segmentObj;
    public GameObject segmentObjhead;
	public GameObject segmentObjend;
    private float angle1 = 0;
    public float segLength = 0.8f;
	private GameObject [] obj;
    private Vector3 mousePos;
	/// <summary>
	/// Toggled between 0 and 1 by the G key; when 1, dragSegment lifts every segment by 0.1 on each
	/// call.
	/// </summary>
	private int gravity = 0;
	// Use this for initialization
	public void Start () {
		LevelManager = GameObject.Find("KeepThis");
		LevelStuff Level  = (LevelStuff) LevelManager.GetComponent(typeof(LevelStuff));
		interfShow = Level.mess;
		Time.timeScale = 1;
		// Only the player's creature keeps the EnnColl it was given, and other creatures get a
		// random colour. The player is the one whose guimessage equals guimessagePlayer.
		if(guimessage == guimessagePlayer){

		}
		else
		EnnColl = new Color(Random.value, Random.value, Random.value);
		

		TargetScore = Level.ScoreNeeded;
		Component[] headRenderers = segmentObjhead.GetComponentsInChildren(typeof(Renderer));
		for(var a = 0; a < headRenderers.Length; a++)headRenderers[a].renderer.material.color = EnnColl;
		
		// dragSegment indexes these by segment number, so the chain can hold at most 400 segments.
		x = new float[400];
        y = new float[400];
		obj = new GameObject[objects];
        for (var i = 0; i < objects; i++)
        {
            obj[i] = (GameObject)Instantiate(segmentObj, new Vector3(i, i, 0), Quaternion.identity);
            obj[i].transform.parent = transform;
			((LineRenderer)obj[i].GetComponent(typeof(LineRenderer))).material.color = EnnColl;
			
			MeshColor mc = (MeshColor)obj[i].GetComponent(typeof(MeshColor));
			mc.scx = EnnColl.r;
			mc.scy =EnnColl.g;
			mc.scz = EnnColl.b;
			mc.Recolor();
		}
		Component[] endRenderers = segmentObjend.GetComponentsInChildren(typeof(Renderer));
		for(var a1 = 0; a1 < endRenderers.Length; a1++)endRenderers[a1].renderer.material.color = EnnColl;
	
	}
	    public void Update()
    {
		///mouse position in gameworld col
		Vector3 posit = MouseWorldPos.transform.position;
		// The position is copied, changed and written back, because a Transform's position is a
		// struct and can't be edited in place; z is left as it was.
		posit.y = brain.transform.position.y;
		MouseWorldPos.transform.position = posit ;

		posit.x = brain.transform.position.x;
		MouseWorldPos.transform.position = posit;

		// A new head instance is spawned every frame and parented here; the last frame's one goes,
		// so only one stands.
		if(headInstance != null)Destroy(headInstance.gameObject);
		// The head goes at z 10, the plane that dragSegment uses for all segments.
		headInstance = (Transform)Instantiate(head, new Vector3(MouseWorldPos.transform.position.x, MouseWorldPos.transform.position.y, 10), Quaternion.identity);
		headInstance.parent = transform;

		// Segment 0 chases the target, and each later segment chases the position its predecessor
		// took moments before in this same loop. Running in ascending order is what makes the
		// chain trail behind.
		dragSegment(0, MouseWorldPos.transform.position.x, MouseWorldPos.transform.position.y);
        for (var i = 0; i < objects - 1; i++)
        {
            dragSegment(i + 1, x[i], y[i]);
		}
		if (Input.GetKey("1")){
				// Shortening stops once one more step would reach 0.10, so segments never overlap
				// or invert.
				if(segLength - 0.01f > 0.10f)segLength -= 0.01f;
			}
			
		if (Input.GetKey("2"))
			segLength += 0.01f;
		if(Input.GetKeyDown("g"))
			gravity = 1- gravity;
    }

    public void dragSegment(int  i, float xin, float yin)
    {
        // The segment is pulled along the line toward its target and stops segLength short of it.
        // Example: target (1,0), segment at (0,0), segLength 0.8 gives angle 0 and a new position
        // of (0.2,0).
        float dx = xin - x[i];
        float dy = yin - y[i];
        float angle = Mathf.Atan2(dy, dx);
		x[i] = xin - Mathf.Cos(angle) * segLength;
        y[i] = yin - Mathf.Sin(angle) * segLength;
		if(gravity == 1)y[i] = y[i]+0.1f;

		if(obj[i] != null ){
       	 obj[i].transform.position = new Vector3(x[i],  y[i], 10 );
			if(i == 0)segmentObjhead.transform.position = new Vector3(x[i],  y[i], 10 );
			// The last segment is drawn at its predecessor's spot and the tail piece faces
			// obj[objects-3]. The check on i of 3 or more keeps that index at 1 or above.
			if(i == objects-1){//adjustments for the last segment of the centi, as it is two
				if(i >= 3){
					obj[i].transform.position = new Vector3(x[i-1],  y[i-1], 10 ); //position actual segment
				segmentObjend.transform.position = new Vector3(x[i-1],  y[i-1], 10 );//position head segment
				segmentObjend.transform.LookAt(obj[objects-3].transform); //looking at 
				}
				
			}
			LineRenderer line = (LineRenderer)obj[i].GetComponent(typeof(LineRenderer));
			// The connecting line runs from the point this segment followed to the segment itself.
			line.SetPosition (0, new Vector3 (xin, yin, 10));
			line.SetPosition (1, obj[i].transform.position);
		}
    }
	/// <summary>
	/// Grows the centipede by one and scores a point. The whole segment array is rebuilt; the old
	/// segment objects remove themselves on Rebirthai.
	/// </summary>
	public void eat(){
		objects++;
		audio.PlayOneShot(eatsound);
		t++;
		obj = new GameObject[objects];
		// The broadcast reaches only objects already under this transform. It is sent before the
		// new segments are made, so the new ones never receive it.
		if(objects >= 3)gameObject.BroadcastMessage("Rebirthai");
			for(var i = 0; i < objects; i++){
			obj[i] = (GameObject)Instantiate(segmentObj, new Vector3(i, i, 0), Quaternion.identity);
			obj[i].transform.parent = transform;
			((LineRenderer)obj[i].GetComponent(typeof(LineRenderer))).material.color = EnnColl;
				MeshColor mc = (MeshColor)obj[i].GetComponent(typeof(MeshColor));
				mc.scx = EnnColl.r;
				mc.scy =EnnColl.g;
				mc.scz = EnnColl.b;
				mc.Recolor();
				((AnimatedTiledTexture)obj[i].GetComponent(typeof(AnimatedTiledTexture))).place = i;
			}
	}
		public void eaten(){
		
			// Shrinking stops at three segments; below that, being eaten changes neither length
			// nor score.
			if(objects >= 4){
			objects--;t--;
			obj = new GameObject[objects];
			gameObject.BroadcastMessage("Rebirthai");
			
			for(var i = 0; i < objects; i++){
				obj[i] = (GameObject)Instantiate(segmentObj, new Vector3(i, i, 0), Quaternion.identity);
				obj[i].transform.parent = transform;
				((AnimatedTiledTexture)obj[i].GetComponent(typeof(AnimatedTiledTexture))).place = i;
				((LineRenderer)obj[i].GetComponent(typeof(LineRenderer))).material.color = EnnColl;
				MeshColor mc = (MeshColor)obj[i].GetComponent(typeof(MeshColor));
				mc.scx = EnnColl.r;
				mc.scy =EnnColl.g;
				mc.scz = EnnColl.b;
				mc.Recolor();
			}
			}
		
	}
	public void OnGUI () {
		// messy is 0 while time is frozen, whether by a win or by the pause menu, and this forces
		// the score label on.
		if(Time.timeScale == 0)messy =0; else messy = 1;

		// Winning freezes time, which makes the next OnGUI pass set messy to 0 as well.
		if(t>= TargetScore){
				Time.timeScale = 0;
				LevelStuff Level  = (LevelStuff) LevelManager.GetComponent(typeof(LevelStuff));
				var targetlv = Level.myVariable;
				var stringit = Level.stringToEdit;
				// Name entry appears only for the player's win, only while LevelCount is above
				// Level.myVariable, and only before New Level is pressed.
				if((Level.LevelCount > targetlv)){
					if(guimessage == guimessagePlayer && scoreOntime == 0){ 
					Level.myVariableNew = Level.LevelCount -1;
					

					float xmainz = (0* (Screen.width * 0.00125f));
					float ymainz = (210* (Screen.height * 0.0021f));
					GUI.skin = PointSkinShadow;
					GUI.Label(new Rect(xmainz+132, ymainz-50, Screen.width, 90),"Enter your name!!", "Label2");
					GUI.Label(new Rect(xmainz+134, ymainz-50, Screen.width, 90),"Enter your name!!");
					GUI.skin = PointSkin;
				GUI.Label(new Rect(xmainz+135, ymainz-50, Screen.width, 90),"Enter your name!!");
					// The name field holds at most 13 characters, and each pass pushes the text to
					// LevelStuff through namer.
					stringit = GUI.TextField(new Rect(xmainz, ymainz, Screen.width, 90),stringit, 13);		
					Level.stringToEdit = stringit;
					Level.namer();
					if(scored == 0){
						var mainCamera = GameObject.Find("Main Camera");
						GUI.skin = PointSkin;
						Highscore1 hscript = (Highscore1) mainCamera.GetComponent("Highscore1");
						Level.sco = 1;
						
						Level.Scoring();
						scored = 1;
					}
					}
				}
				GUI.skin = PointSkinShadow;
				GUI.Label(new Rect(160, 20, 180, 120), guimessage + " won!");
				
				GUI.skin = PointSkin;
				GUI.Label(new Rect(160+1, 20, 180, 120), guimessage + " won!");
				GUI.skin = PointSkin;
				// Screen.width/6 is integer division done before scaling: at width 800 it gives
				// 133, times 1.0, so xmain is 133.
				float xmain = (Screen.width /6* (Screen.width * 0.00125f));
				float ymain = (320* (Screen.height * 0.0021f));
			if(GUI.Button(new Rect(xmain, ymain, 400, 80), "New Level")){
				Application.LoadLevel(levelswitch);
				scoreOntime =1;
					// A player win advances LevelCount and a computer win moves it back. The
					// identical shadow button below does the same if it gets the click.
					if(guimessage == guimessagePlayer)Level.LevelCount += 1; else Level.LevelCount -= 1;	
			}
			GUI.skin = PointSkinShadow;
			if(GUI.Button(new Rect(xmain+1, ymain, 400, 80), "New Level")){
				Application.LoadLevel(levelswitch);
				scoreOntime =1;
					if(guimessage == guimessagePlayer)Level.LevelCount += 1; else Level.LevelCount -= 1;	
			}
			GUI.skin = PointSkinShadow;
			}
			
			// The score is drawn three times, as shadow, offset copy and main text, to give a
			// layered look.
			if(interfShow == 1 || messy == 0){
				GUI.skin = PointSkinShadow;
       	 GUI.Label(new Rect(xgui-2, ygui+3,280, 120), guimessage + " " + t, "Label1");
			GUI.Label(new Rect(xgui, ygui,280, 120), guimessage + " " + t);
			GUI.skin = PointSkin;
			
			GUI.Label(new Rect(xgui+1, ygui,280, 120), guimessage + " " + t);}
	}

	public void Main () {

	}
}
