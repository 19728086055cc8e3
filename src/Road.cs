/*
 * Builds an endless road of tiles around the car and reuses tile and opponent objects instead of
 * destroying them. Each gameplay frame, Update scans the tile children. When the car nears the
 * open end tile (turn code -1), that tile gets a turn code from getdirection, a sign sprite and
 * dead-end barriers from setBariar, and createNew places a new open end beyond it. Tiles left far
 * behind are deactivated for reuse. createNew fills each new tile with pooled opponent cars, or
 * with a parking bay when the shared M.RoadNo counter reaches the level's target. Every tenth
 * gameplay frame, UpdateLane runs a lane-change mini game that pays coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class Road : MonoBehaviour {

	public GameObject mCar;
	public GameObject mRoad;//road cube
	public GameObject mOpps;

	public GameObject mBarricade;
	public GameObject mOpponet;

	public GameObject mParking;
	public GameObject mParkStop;
	public GameObject mCoin;
	/// <summary>
	/// HUD turn sign. Its sprite is one of the four loaded in Awake, and it is hidden once the car
	/// reaches a tile's centre.
	/// </summary>
	public Image tex;
	Sprite sLeft;
	Sprite sRight;
	Sprite sForword;
	Sprite sReverse;
	AudioSource MusicCoin;

	/// <summary>
	/// Lane indicator with three Image children, in reverse lane order: child 0 marks lane 2 and
	/// child 2 marks lane 0.
	/// </summary>
	public GameObject mWay;

	/// <summary>
	/// Target lane 0..2 for the lane mini game, moved off the car's current lane when the two
	/// match.
	/// </summary>
	int setNewLan;
	/// <summary>
	/// Mini game state: 0 is idle (reset at a tile centre), 1 means a target is shown, 2 means the
	/// target was reached and paid, so each stretch pays at most once.
	/// </summary>
	int lanResetCount;

	/// <summary>
	/// Gameplay frames since the last tile extension. Extension waits until it exceeds 100, and
	/// UpdateLane runs whenever it is a multiple of 10.
	/// </summary>
	int rodCount;
	/// <summary>
	/// Distance between tile centres. The proximity boxes are fractions of it: 0.35 gives 70, 0.1
	/// gives 20 and 0.5 gives 100.
	/// </summary>
	int RoadLenth = 200;
	/// <summary>
	/// Spacing between opponent rows: row y sits y*20+20 from the tile centre, so five rows span
	/// 20..100.
	/// </summary>
	int LD = 20;
	/// <summary>
	/// Lane offsets across the road are -WD + WDx*i for i 0..5, giving -12.5, -7.5, -2.5, 2.5, 7.5
	/// and 12.5.
	/// </summary>
	float WD = 12.5f;
	float WDx = 5.0f;
	/// <summary>
	/// Car's lane index as set by UpdateLane, or -1 at a junction. It is reset at the start of
	/// every gameplay frame.
	/// </summary>
	int direction = -1;

	bool showdirestion = true;

	/// <summary>
	/// MusicCoin is only created when M.setSound is on, so it stays null otherwise and is checked
	/// before playing.
	/// </summary>
	void Awake(){

		sLeft = Resources.Load<Sprite> ("Sprite/L_turn");
		sRight = Resources.Load<Sprite> ("Sprite/R_turn");
		sForword = Resources.Load<Sprite> ("Sprite/straight");
		sReverse = Resources.Load<Sprite> ("Sprite/reverse");

		if(M.setSound){
		MusicCoin = gameObject.AddComponent<AudioSource>();
		MusicCoin.clip = (AudioClip)Resources.Load("Sound/coin");
		}

	}

	void Start () {

		int x2 = Random.Range (0, 10);
		// Fills the opponent pool with 25 inactive clones of random templates 0..9, so mOpps needs
		// at least ten children. creatOpponet later activates these clones.
		for(int x=0;x<25;x++){
			x2 = Random.Range (0, 10);
			GameObject opps = (GameObject) Instantiate(mOpps.transform.GetChild(x2).gameObject);
			opps.transform.parent = mOpponet.transform;
			opps.AddComponent<Rigidbody>();
			opps.GetComponent<Rigidbody>().mass = 1500.0f;
			opps.GetComponent<opponetConstant>().speed = 0.0f;
			opps.SetActive (false);

		}

			// The first tile at the origin has turn code 0 and layout -1, so it gets barriers but
			// no opponents. The second tile, 200 units along +z, is the open end with layout 0.
			setBariar( createNew(new Vector3(0,0,0),0,0,-1) );
			createNew(new Vector3(0,0,RoadLenth),-1,0,0);

		showdirestion = true;
		tex.gameObject.SetActive (showdirestion);
	}

	/// <summary>
	/// Shows the sign for a turn code: 0 straight, 1 right, 2 reverse, 3 left. Any other code
	/// leaves the sprite unchanged.
	/// </summary>
	void setLane(GameObject gameObject){
		switch(gameObject.GetComponent<RoadObj>().no){

		case 0:
			tex.sprite = sForword;
			break;
		case 1:
			tex.sprite = sRight;
			break;
		case 2:
			tex.sprite = sReverse;
			break;
		case 3:
			tex.sprite = sLeft;
			break;
		}
		showdirestion = true;
		tex.gameObject.SetActive (showdirestion);
	}

	
	void Update () {

		if(M.Scr != M.ScrGame.GAMEPLAY){
			return;
		}
		// Counted only during gameplay, so the extension delay and the lane-check cadence pause
		// with the game.
		rodCount ++ ;
		direction = -1;
		for(int x=0; x<transform.childCount; x++){

			if(transform.GetChild(x).gameObject.activeInHierarchy){

				// Near test: the 70 half-extent box is grown by the radius 10, so the car counts
				// as near when it is within 80 units of the centre on both axes.
				bool val = CircRectsOverlap (transform.GetChild(x).gameObject.transform.position.x, transform.GetChild(x).gameObject.transform.position.z, RoadLenth * 0.35f, RoadLenth * 0.35f, mCar.transform.position.x, mCar.transform.position.z, 10.0f);
				if(val){
					// Within 30 units of the centre the car is at the junction, so the sign is
					// hidden.
					if (CircRectsOverlap(transform.GetChild(x).gameObject.transform.position.x, transform.GetChild(x).gameObject.transform.position.z, RoadLenth * 0.1f, RoadLenth * 0.1f, mCar.transform.position.x, mCar.transform.position.z, 10.0f)) {
						showdirestion = false;
						tex.gameObject.SetActive (showdirestion);
					}
					//create New
					if(transform.GetChild(x).gameObject.GetComponent<RoadObj>().no == -1 && rodCount > 100){
						// Reached only for the open end tile and no sooner than 100 frames after
						// the previous extension.
						rodCount = 0;
						// World direction of the next tile: 0 is +z, 1 is +x, 2 is -z and 3 is -x,
						// matching the offsets below.
						int dir = Random.Range(0,4);
						// While the level has a positive parking target not yet passed, the road
						// only turns left or right.
						if(M.CHAL[M.Level % M.Lvl,4] > 0 && M.CHAL[M.Level % M.Lvl,4] > M.RoadNo-1){
							dir = get4Parking();
						}
						float xx = transform.GetChild(x).gameObject.transform.position.x;
						float xz = transform.GetChild(x).gameObject.transform.position.z;

						switch(dir){
						case 0:
							xz+=RoadLenth;
							break;
						case 1:
							xx+=RoadLenth;
							break;
						case 2:
							xz-= RoadLenth;
							break;
						case 3:
							xx-=RoadLenth;
							break;
						}


						// The tile's code becomes the turn relative to the car's heading. It is
						// passed to createNew as dir, and the world direction is passed as the
						// spawn layout.
						transform.GetChild(x).gameObject.GetComponent<RoadObj>().no = getdirection(dir);
						createNew(new Vector3(xx,0,xz),-1,
						          transform.GetChild(x).gameObject.GetComponent<RoadObj>().no, 
						          dir);
						switch(transform.GetChild(x).gameObject.GetComponent<RoadObj>().no){
						
						case 0:
							tex.sprite = sForword;
							break;
						case 1:
							tex.sprite = sRight;
							break;
						case 2:
							tex.sprite = sReverse;
							break;
						case 3:
							tex.sprite = sLeft;
							break;
						}

						showdirestion = true;
						tex.gameObject.SetActive (showdirestion);

						// Barriers close every side of this tile except the exit chosen by its
						// turn code.
						setBariar(transform.GetChild(x).gameObject);

					}

				}else{
					// Extended tiles (code >= 0) are recycled once the car is more than 115 units
					// away on either axis. The open end tile is not deactivated by this branch.
					if(transform.GetChild(x).gameObject.GetComponent<RoadObj>().no > -1){
						val = CircRectsOverlap (transform.GetChild(x).gameObject.transform.position.x, transform.GetChild(x).gameObject.transform.position.z, RoadLenth * 0.5f, RoadLenth * 0.5f, mCar.transform.position.x, mCar.transform.position.z, 15.0f);
						if(!val){
							transform.GetChild(x).gameObject.SetActive(false);
						}
					}
				}

			}
		}


		// rodCount is 0 right after an extension, so UpdateLane also runs on that frame.
		if(rodCount %10 == 0){
			UpdateLane();
		}
	}

	void UpdateLane(){
		for(int x=0; x<transform.childCount; x++){
			
				// Tiles within 110 units (half-extent 100 plus radius 10) feed the lane estimate.
				bool val = CircRectsOverlap (transform.GetChild(x).gameObject.transform.position.x, transform.GetChild(x).gameObject.transform.position.z, RoadLenth * 0.5f, RoadLenth * 0.5f, mCar.transform.position.x, mCar.transform.position.z, 10.0f);
				if(val){
				// Offsets from the tile centre in lane widths. Being 25 or more units out on one
				// axis makes the other axis's offset the lane. For example, dx 60 and dz 7 give
				// subObj 12 and subObj2 1, so direction is 1.
				int subObj = (int)Mathf.Abs((mCar.transform.position.x - transform.GetChild(x).gameObject.transform.position.x)/WDx);
				int subObj2 = (int)Mathf.Abs((mCar.transform.position.z - transform.GetChild(x).gameObject.transform.position.z)/WDx);

				if(subObj > 4){
					direction = subObj2;
				}
				if(subObj2 > 4){
					direction = subObj;
				}
					// At the junction there is no lane and the game resets, so a fresh target is
					// drawn after the car leaves.
					if (CircRectsOverlap(transform.GetChild(x).gameObject.transform.position.x, transform.GetChild(x).gameObject.transform.position.z, RoadLenth * 0.1f, RoadLenth * 0.1f, mCar.transform.position.x, mCar.transform.position.z, 10.0f)) {
						direction = -1;
						lanResetCount = 0;
					}
					else{
						// A target is drawn once per stretch. If it equals the current lane it
						// moves to the next lane mod 3, so lane 2 becomes 0.
						if(lanResetCount == 0){
							lanResetCount = 1;
							setNewLan = Random.Range(0,3);
							if(direction == setNewLan){
								setNewLan++;
								setNewLan %= 3;
							}
						}
							
					}
					
				}
			}

		// While a target is active, all three indicators are greyed and only the target one is
		// lit.
		if(lanResetCount == 1){
			mWay.SetActive(true);
			mWay.transform.GetChild(0).GetComponent<Image>().color = new Color ( 0.1f,0.1f,0.1f,1);
			mWay.transform.GetChild(1).GetComponent<Image>().color = new Color ( 0.1f,0.1f,0.1f,1);
			mWay.transform.GetChild(2).GetComponent<Image>().color = new Color ( 0.1f,0.1f,0.1f,1);
			switch(setNewLan){
			case 2:
				mWay.transform.GetChild(0).GetComponent<Image>().color = new Color ( 1.0f,0.86f,0,1);
				break;
			case 1:
				mWay.transform.GetChild(1).GetComponent<Image>().color = new Color ( 1.0f,0.86f,0,1);
				break;
			case 0:
				mWay.transform.GetChild(2).GetComponent<Image>().color = new Color ( 1.0f,0.86f,0,1);
				break;
			}
			// Reaching the target pays one coin into both counters and spawns the coin effect at
			// the car. State 2 then hides the indicator until the next junction.
			if(direction == setNewLan){
				lanResetCount = 2;
				M.mCoin ++;
				M.mGCoin ++;
				Instantiate(mCoin,mCar.transform.position,Quaternion.identity);
				if(MusicCoin!=null){
				MusicCoin.Play();
				}
			}

		}else{
			mWay.SetActive(false);
		}
	}

	/// <summary>
	/// Places a tile at pos with turn code val and returns it. dir is the turn code of the tile
	/// being extended, and 2 means reverse. no is the world direction of the new tile and chooses
	/// the opponent or parking layout; -1 spawns nothing.
	/// </summary>
	GameObject createNew(Vector3 pos, int val, int dir, int no)
	{

		int lvl = M.Level%M.Lvl;

		GameObject objChild = null;
		bool valNew = true;
		// Reuses the first inactive child. With zero or one child a tile is always instantiated,
		// which covers both tiles made in Start.
		if(transform.childCount > 1){
			for(int x=0; x<transform.childCount; x++){
				if(!transform.GetChild(x).gameObject.activeInHierarchy){
					objChild = transform.GetChild(x).gameObject;
					objChild.SetActive(true);
					objChild.transform.position = pos;
					objChild.GetComponent<RoadObj>().no = val;
					// Every dead-end barrier starts hidden; setBariar closes sides later.
					GameObject dEnd = objChild.transform.FindChild("deadend").gameObject;
					for(int x2=0; x2 < dEnd.transform.childCount; x2++){
						dEnd.transform.GetChild(x2).gameObject.SetActive(false);
					}


					valNew = false;
					break;
				}
			}
		}
		if(valNew){
			objChild = (GameObject)Instantiate(mRoad, pos ,Quaternion.identity);
			objChild.GetComponent<RoadObj>().no = val;
			objChild.transform.parent = transform;
			GameObject dEnd = objChild.transform.FindChild("deadend").gameObject;
			for(int x2=0; x2 < dEnd.transform.childCount; x2++){
				dEnd.transform.GetChild(x2).gameObject.SetActive(false);
			}

		}

		int lenth = 5;

		// M.RoadNo counts tiles toward the parking target. A reverse turn (dir 2) counts only once
		// the target is reached or passed, and no opponents or parking are placed on that tile.
		if(M.RoadNo >= M.CHAL[lvl,4] && dir == 2){
			M.RoadNo++;
		}
		
		if(dir != 2){

			M.RoadNo++;

		// Layouts put rows between the new tile and the previous one. For example, layout 2 (tile
		// toward -z) puts rows 20..100 units toward +z.
		switch(no){
		case 2:
				// On the target tile, a parking bay replaces the opponent rows. For layout 2 it
				// sits in the outer lane 80 units out, with parked cars at 70 and 90.
				if(M.RoadNo == M.CHAL[lvl,4] ){
					creatOpponet(new Vector3(-WD + (WDx * 5 ) + pos.x, pos.y + 1, pos.z + (2.5f*LD) + LD),90,true);
					Instantiate(mParking,new Vector3(-WD + (WDx * 5 ) + pos.x, -0.5f, pos.z + (3*LD)  + LD),Quaternion.identity);
					Instantiate(mParkStop,new Vector3(-WD + (WDx * 5.7f ) + pos.x, -0.5f, pos.z + (3*LD)  + LD),Quaternion.identity);
					creatOpponet(new Vector3(-WD + (WDx * 5 ) + pos.x, pos.y + 1, pos.z + (3.5f*LD) + LD),90,true);
				}else{
			for (int y=0; y< lenth;y++){
				// Each row side fills at most two of its three lanes, so one lane per side stays
				// clear. Lanes 0..2 face one way and lanes 3..5 the other.
				getRand() ;
					for(int x2=0; x2 < 3;x2++){
				if (val0 [x2]) {
		 					creatOpponet(new Vector3(-WD + (WDx * x2 ) + pos.x, pos.y + 1, pos.z + (y*LD) + LD),270,false);
		 				}
					}
				getRand() ;
					for(int x2=3; x2 < 6;x2++){
				if (val0 [x2-3]) {
								creatOpponet(new Vector3(-WD + (WDx * x2 ) + pos.x, pos.y + 1, pos.z + (y*LD) + LD),90,false);
				}
					}
			}
				}
		break;
		case 0:
				if(M.RoadNo == M.CHAL[lvl,4] ){
					creatOpponet(new Vector3(-WD + (WDx * 0 ) + pos.x, pos.y + 1, pos.z - (2.65f*LD) - LD),90,true);
					Instantiate(mParking,new Vector3(-WD + (WDx * 0 ) + pos.x, -0.5f, pos.z - (3*LD)  - LD),Quaternion.identity);
					Instantiate(mParkStop,new Vector3(-WD - (WDx * 0.7f ) + pos.x, -0.5f, pos.z - (3*LD)  - LD),Quaternion.identity);
					creatOpponet(new Vector3(-WD + (WDx * 0 ) + pos.x, pos.y + 1, pos.z - (3.35f*LD) - LD),90,true);
				}else{
			for (int y=0; y< lenth;y++){
				getRand() ;
					for(int x2=0; x2 < 3;x2++){
						if (val0 [x2]) {
			 					creatOpponet(new Vector3(-WD + (WDx * x2 ) + pos.x, pos.y + 1, pos.z - (y*LD) - LD),270,false);
			 				}
					}
				getRand() ;
					for(int x2=3; x2 < 6;x2++){
						if (val0 [x2-3]) {
								creatOpponet(new Vector3(-WD + (WDx * x2 ) + pos.x, pos.y + 1, pos.z - (y*LD) - LD),90,false);
						}
					}
			}
				}
				break;
		case 3:
				if(M.RoadNo==M.CHAL[lvl,4] ){
					creatOpponet(new Vector3(pos.x + (2.5f*LD) + LD, pos.y + 1, pos.z - WD + (WDx * 0 )),180,true);
					GameObject objNew3 = (GameObject)Instantiate(mParking,new Vector3(pos.x + (3*LD)+ LD, -0.5f, pos.z - WD + (WDx * 0 )),Quaternion.identity);
					objNew3.transform.rotation = Quaternion.Euler(0,90.0f,0);
					GameObject objNew4 = (GameObject)Instantiate(mParkStop,new Vector3(pos.x + (3*LD)+ LD, -0.5f, pos.z - WD - (WDx * 0.6f )),Quaternion.identity);
					objNew4.transform.rotation = Quaternion.Euler(0,90.0f,0);
					creatOpponet(new Vector3(pos.x + (3.5f*LD) + LD, pos.y + 1, pos.z - WD + (WDx * 0 )),180,true);
				}else{
			for (int y=0; y< lenth;y++){
				getRand() ;
					for(int x2=0; x2 < 3;x2++){
						if (val0 [x2]) {
							creatOpponet(new Vector3(pos.x + (y*LD)+ LD, pos.y + 1, pos.z - WD + (WDx * x2 )),180,false);
						}
					}
				getRand() ;
					for(int x2=3; x2 < 6;x2++){
						if (val0 [x2-3]) {
							creatOpponet(new Vector3(pos.x + (y*LD)+ LD, pos.y + 1, pos.z - WD + (WDx * x2 )),0,false);
						}
					}
			}
				}
		break;
		case 1:
				if(M.RoadNo == M.CHAL[lvl,4] ){
					creatOpponet(new Vector3(pos.x - (2.5f*LD) - LD, pos.y - 0, pos.z - WD + (WDx * 5 )),0,true);
					GameObject objNew3 = (GameObject)Instantiate(mParking,new Vector3(pos.x - (3*LD)- LD, -0.5f, pos.z - WD + (WDx * 5 )),Quaternion.identity);
					objNew3.transform.rotation = Quaternion.Euler(0,90.0f,0);
					GameObject objNew4 = (GameObject)Instantiate(mParkStop,new Vector3(pos.x - (3*LD)- LD, -0.5f, pos.z - WD + (WDx * 5.7f )),Quaternion.identity);
					objNew4.transform.rotation = Quaternion.Euler(0,90.0f,0);
					creatOpponet(new Vector3(pos.x - (3.5f*LD) - LD, pos.y - 0, pos.z - WD + (WDx * 5 )),0,true);
				}else{
			for (int y=0; y< lenth;y++){
				getRand() ;
					for(int x2=0; x2 < 3;x2++){
						if (val0 [x2]) {
							creatOpponet(new Vector3(pos.x - (y*LD) - LD, pos.y , pos.z - WD + (WDx * x2 )),180,false);
						}
					}
				getRand() ;
					for(int x2=3; x2 < 6;x2++){
						if (val0 [x2-3]) {
							creatOpponet(new Vector3(pos.x - (y*LD) - LD, pos.y , pos.z - WD + (WDx * x2 )),0,false);
						}
					}
			}
				}
		break;
			
		}
		}
		return objChild;
	}


	/// <summary>
	/// Activates the first inactive pooled opponent at pos, facing angle+90 degrees. Parked cars
	/// (spd true) use only entries whose names contain 00, 01, 02, 03 or 09 and keep speed 0.
	/// Moving cars take any entry and get speed 0.05. If no entry fits, nothing is placed.
	/// </summary>
	void creatOpponet(Vector3 pos, int angle, bool spd)
	{
		angle += 90;

		for(int x=0; x<mOpponet.transform.childCount; x++){
			if(spd){

				if(!mOpponet.transform.GetChild(x).gameObject.activeInHierarchy){
					if(mOpponet.transform.GetChild(x).gameObject.name.Contains("00")||mOpponet.transform.GetChild(x).gameObject.name.Contains("01") || mOpponet.transform.GetChild(x).gameObject.name.Contains("02") || mOpponet.transform.GetChild(x).gameObject.name.Contains("03") || mOpponet.transform.GetChild(x).gameObject.name.Contains("09")  ){
						mOpponet.transform.GetChild(x).transform.position = new Vector3(pos.x,1.8f,pos.z);
						mOpponet.transform.GetChild(x).transform.rotation =  Quaternion.Euler(0.0f,angle,0.0f);
						mOpponet.transform.GetChild(x).GetComponent<opponetConstant>().speed = 0;
						mOpponet.transform.GetChild(x).gameObject.SetActive(true);
						break;
					}
				}
		}else{
		if(!mOpponet.transform.GetChild(x).gameObject.activeInHierarchy){
					
					// Entries whose names contain 5, 4 or 8 sit at height 2.4 instead of 1.8.
					if(mOpponet.transform.GetChild(x).transform.name.Contains("5")  || mOpponet.transform.GetChild(x).transform.name.Contains("4") || mOpponet.transform.GetChild(x).transform.name.Contains("8")){
						mOpponet.transform.GetChild(x).transform.position = new Vector3(pos.x,2.4f,pos.z);
					}else{
						mOpponet.transform.GetChild(x).transform.position = new Vector3(pos.x,1.8f,pos.z);
					}
					mOpponet.transform.GetChild(x).transform.rotation =  Quaternion.Euler(0.0f,angle,0.0f);
					if(spd){
					mOpponet.transform.GetChild(x).GetComponent<opponetConstant>().speed = 0;
					}else{
						mOpponet.transform.GetChild(x).GetComponent<opponetConstant>().speed = 0.05f;
					}
					mOpponet.transform.GetChild(x).gameObject.SetActive(true);

						break;
		}
		}
		}
	}

	/// <summary>
	/// Lane mask for one row side, refilled by getRand before each use.
	/// </summary>
	bool[] val0 = new bool[3];

	
	void getRand()
	{
		for(int x=0;x<val0.Length;x++){
			val0[x] = false;
		}
		// Each lane in turn gets a 50% chance, and the loop stops after two hits. For example,
		// hits on lanes 0 and 1 end it before lane 2.
		for(int x=0,y=0;y<2 && x<val0.Length;x++)
		if (Random.Range (0, 2) == 0) {
			val0[x] = true;
			y++;
		}
	}

	/// <summary>
	/// Tests the circle as its bounding square. With centre 0, half-extent 70 and radius 10, a car
	/// at x 75 counts and one at x 81 does not.
	/// </summary>
	bool CircRectsOverlap(float CRX, float CRY, float CRDX, float CRDY, float centerX, float centerY, float radius) {
		if (Mathf.Abs(centerX - CRX) <= CRDX + radius &&
		    Mathf.Abs(centerY - CRY) <= CRDY + radius) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// getdirection maps the four world directions one-to-one, so exactly two are right or left
	/// turns, and val chooses between them at random.
	/// </summary>
	int get4Parking()
	{
		int val = Random.Range(0,2);
		int x2 = 0;
		for(int x=0;x<4;x++){
			if(getdirection(x) == 1 || getdirection(x) == 3){
				if(val == x2){
					return x;
				}
				x2 ++;
			}
		}

		return 0;
	}

	/// <summary>
	/// Turns a world direction into a turn relative to the car's yaw. At yaw 90, world 0 maps to 3
	/// (left). Yaw outside the three ranges, including exactly 45, 135, 225 or 315, returns no
	/// unchanged.
	/// </summary>
	int getdirection(int no){

		if(mCar.transform.eulerAngles.y > 45){
			if(mCar.transform.eulerAngles.y < 135.0f){
				if(no == 0){
					no = 3;
				}else{
					no--;
				}
				return no;
			}
		}
		if(mCar.transform.eulerAngles.y > 225){
			if(mCar.transform.eulerAngles.y < 315.0f){
						no++;
						no%=4;
				return no;
			}
		}
		if(mCar.transform.eulerAngles.y > 135){
			if(mCar.transform.eulerAngles.y < 225.0f){
				no+=2;
				no %= 4;
				return no;
			}
		}
		return no;
	}

	/// <summary>
	/// Shows every barrier except index no. The deadend object needs at least four children.
	/// </summary>
	void setCube(GameObject gObj,int no)
	{
		GameObject dEnd = gObj.transform.FindChild("deadend").gameObject;
		for(int x2=0; x2 < dEnd.transform.childCount; x2++){
			dEnd.transform.GetChild(x2).gameObject.SetActive(false);
		}
		if(no != 0) {
			dEnd.transform.GetChild(0).gameObject.SetActive(true);
		}
		if(no != 1) {
			dEnd.transform.GetChild(1).gameObject.SetActive(true);
		}
		if(no != 2) {
			dEnd.transform.GetChild(2).gameObject.SetActive(true);
		}
		if(no != 3) {
			dEnd.transform.GetChild(3).gameObject.SetActive(true);
		}

	}


	/// <summary>
	/// setLeft, setRight, setForword and setReverse map a turn code to the barrier left open,
	/// chosen by the same yaw ranges as getdirection. For example, setLeft at yaw 90 opens barrier
	/// 0.
	/// </summary>
	void setLeft(GameObject gObj)
	{
		if(mCar.transform.eulerAngles.y > 45){
			if(mCar.transform.eulerAngles.y < 135){
				setCube(gObj,0);
			}
		}
		if(mCar.transform.eulerAngles.y > 225){
			if(mCar.transform.eulerAngles.y < 315){
				setCube(gObj,1);
			}
		}
		if(mCar.transform.eulerAngles.y > 135){
			if(mCar.transform.eulerAngles.y < 225){
				setCube(gObj,2);
			}
		}
		if(mCar.transform.eulerAngles.y > 315 || mCar.transform.eulerAngles.y < 45){
			setCube(gObj,3);
		}
	}

	void setRight(GameObject gObj)
	{
		if(mCar.transform.eulerAngles.y > 45){
			if(mCar.transform.eulerAngles.y < 135){
				setCube(gObj,1);
			}
		}
		if(mCar.transform.eulerAngles.y > 225){
			if(mCar.transform.eulerAngles.y < 315){
				setCube(gObj,0);
			}
		}
		if(mCar.transform.eulerAngles.y > 135){
			if(mCar.transform.eulerAngles.y < 225){
				setCube(gObj,3);
			}
		}
		if(mCar.transform.eulerAngles.y > 315 || mCar.transform.eulerAngles.y < 45){
			setCube(gObj,2);
		}
	}

	void setForword(GameObject gObj)
	{
		if(mCar.transform.eulerAngles.y > 45){
			if(mCar.transform.eulerAngles.y < 135){
				setCube(gObj,2);
			}
		}
		if(mCar.transform.eulerAngles.y > 225){
			if(mCar.transform.eulerAngles.y < 315){
				setCube(gObj,3);
			}
		}
		if(mCar.transform.eulerAngles.y > 135){
			if(mCar.transform.eulerAngles.y < 225){
				setCube(gObj,1);
			}
		}
		if(mCar.transform.eulerAngles.y > 315 || mCar.transform.eulerAngles.y < 45){
			setCube(gObj,0);
		}
	}

	void setReverse(GameObject gObj)
	{
		if(mCar.transform.eulerAngles.y > 45){
			if(mCar.transform.eulerAngles.y < 135){
				setCube(gObj,3);
			}
		}
		if(mCar.transform.eulerAngles.y > 225){
			if(mCar.transform.eulerAngles.y < 315){
				setCube(gObj,2);
			}
		}
		if(mCar.transform.eulerAngles.y > 135){
			if(mCar.transform.eulerAngles.y < 225){
				setCube(gObj,0);
			}
		}
		if(mCar.transform.eulerAngles.y > 315 || mCar.transform.eulerAngles.y < 45){
			setCube(gObj,1);
		}
	}

	/// <summary>
	/// Seals all four sides and hides the sign.
	/// </summary>
	void setAll(GameObject gObj)
	{
		GameObject dEnd = gObj.transform.FindChild("deadend").gameObject;
		for(int x2=0; x2 < dEnd.transform.childCount; x2++){
			dEnd.transform.GetChild(x2).gameObject.SetActive(true);
		}
		showdirestion = false;
		tex.gameObject.SetActive (false);
	}

	void setBariar(GameObject gObj)
	{
		int lvl = M.Level%M.Lvl;
		// Once a positive parking target is passed, tiles are sealed. Otherwise the turn code
		// picks the open side, and codes outside 0..3 leave every barrier hidden.
		if(M.RoadNo > M.CHAL[lvl,4]  && M.CHAL[lvl,4] > 0){
			setAll(gObj);
		}else{

		switch(gObj.GetComponent<RoadObj>().no){
		
		case 0:
			setForword(gObj);
			break;
		case 1:
			setRight(gObj);
			break;
		case 2:
			setReverse(gObj);
			break;
		case 3:
			setLeft(gObj);
			break;
		}	

		}

		
	}
}
