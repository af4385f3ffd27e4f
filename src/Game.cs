/*
 * Runs a match: it spawns three coloured groups of robots, finds the kill cameras, and on a
 * successful hit starts the kill sequence. KillCam freezes both players, points both kill cameras
 * at the victim, and renders them into the players' textures. An iTween value tween then calls
 * KillAnim, which hands over to the attacker's PlayerMovement for the attack, death and
 * stat-screen chain.
 */
using UnityEngine;

public class Game : MonoBehaviour {

	private float gametime;
	private float switchtime;
	private float currentswitchtime;

	public Transform player1;
	public Transform player2;

	public TextMesh text1;
	public TextMesh text2;
	
	public GameObject SwitchMesh;
	private float CameraStutterStart = -1000f;
	private float CameraStutterDuration = 0.75f;
	private Material redmat;
	private Material bluemat;
	private Material greenmat;

	
	public RenderTexture Player1Texture;
	public RenderTexture Player2Texture;

	

	private GameObject killcam;
	private Camera killcam_cam;

	private GameObject killcam2;
	private Camera killcam_cam2;

	private PlayerMovement killmovement;

	
	public GameObject p1cam;
	public GameObject p2cam;
	private Camera maincam;

	private GameObject interfacecam;


	private bool iskillcam;
	private Vector3 target;

	public NoiseAndGrain Cam1Effect;
	public NoiseAndGrain Cam2Effect;
	public Vignetting Cam1Vignette;
	public Vignetting Cam2Vignette;


	private bool hasplayed = false;

	private GameObject empty;

	public GameObject Player1RenderTextureObject;
	public GameObject Player2RenderTextureObject;
	// Use this for initialization
	void Start () {

		switchtime = 20;
		redmat = Resources.Load("Art/Materials/Red") as Material;
		bluemat = Resources.Load("Art/Materials/Blue") as Material;
		greenmat = Resources.Load("Art/Materials/Green") as Material;
		SpawnAI();

		// GameObject.Find only returns active objects, so both kill cameras must be active when
		// the scene loads. They are switched off here and turned back on in KillCam.
		killcam = GameObject.Find("KillCam1");
		killcam_cam = killcam.GetComponent<Camera>();

		killcam2 = GameObject.Find("KillCam2");
		killcam_cam2 = killcam2.GetComponent<Camera>();

		maincam = GameObject.Find("Main Camera").GetComponent<Camera>();

		interfacecam = GameObject.Find("Interface_Camera");

		killcam.SetActive(false);
		killcam2.SetActive(false);
	}

	void Update () {
	}

	void SwapPlayers(){
		
		AudioManager.instance.switchsound.Play();

		// Exchanges the two players' positions and restarts the switch timers. It also enables the
		// noise and vignette effects and records when the camera stutter began.
		Vector3 tempPos = player2.position;
		player2.position = player1.position;
		player1.position = tempPos;
		
		switchtime=20;
		currentswitchtime = 0;
		
		Cam1Effect.enabled = true;
		Cam2Effect.enabled = true;
		Cam1Vignette.enabled = true;
		Cam2Vignette.enabled = true;
		CameraStutterStart = Time.time;


	}

	void SpawnAI(){
		for (int s = 0; s < 3; s++){
			// The upper bound is drawn again on every check, but it is never below 20 or above 27,
			// so each group gets between 20 and 27 robots.
			for (int _i = 0; _i < Random.Range ( 20, 28 ); _i++ )
			{
				// Integer Random.Range excludes the maximum, so x and z fall in -18..17 and y in
				// 15..17.
				int _x = Random.Range(-18, 18);
				int _y = Random.Range(15, 18);
				int _z = Random.Range(-18, 18);

				GameObject _ai = Instantiate(Resources.Load("Prefabs/ai"), new Vector3(_x, _y, _z), Quaternion.identity) as GameObject;
				Material[] mats = _ai.transform.Find("Robot").Find("robot_Torso").gameObject.renderer.materials;
				switch (s)
				{
				case 0:
					_ai.layer = 8;
					// Layer 8 with red, 9 with green and 10 with light blue is the same pairing
					// PlayerMovement.SwitchState uses, so robots and players of one colour share a
					// layer.
					mats[1].color = RGB(255,0,0);
					break;
				case 1:
					_ai.layer = 9;
					mats[1].color = RGB(0,255,0);
					break;
				case 2:
					_ai.layer = 10;
					mats[1].color = RGB(26,188,255); 
					break;
				}
				// The whole hierarchy needs the layer because camera culling masks and the hitbox
				// check in PlayerAttack both read it.
				SetLayerRecursively( _ai, _ai.layer );

			}
		}
	}

	void SetLayerRecursively( GameObject _obj, int _newlayer)
	{
		_obj.layer = _newlayer;

		foreach (Transform child in _obj.transform)
		{
			SetLayerRecursively(child.gameObject, _newlayer);
		}
	}

	public void KillCam(Vector3 pos, Transform _killlookat, PlayerMovement movescript){

		killmovement = movescript;

		iskillcam = true;
		p1cam.SetActive(false);
		p2cam.SetActive(false);
		killcam.SetActive(true);
		killcam2.SetActive(true);
	
		if (_killlookat.parent.gameObject.name == "PlayerPrefab1"){
			GameObject.Find("ResultText1").GetComponent<TextMesh>().text = "You got Hacked!";
			
		}else{
			GameObject.Find("ResultText2").GetComponent<TextMesh>().text = "You got Hacked!";
		}
		// Both kill cameras show the colour layer of player1's "ai" child and hide the other two,
		// leaving all other mask bits alone. Any layer other than 8 or 9 is treated as 10.
		if (player1.Find("ai").gameObject.layer == 8){
			killcam_cam.cullingMask |= 1 << 8 ;
			killcam_cam.cullingMask &= ~(1 << 9 );
			killcam_cam.cullingMask &= ~(1 << 10 );

			killcam_cam2.cullingMask |= 1 << 8 ;
			killcam_cam2.cullingMask &= ~(1 << 9 );
			killcam_cam2.cullingMask &= ~(1 << 10 );
		}else if (player1.Find("ai").gameObject.layer == 9){
			
			killcam_cam.cullingMask |= 1 << 9 ;
			killcam_cam.cullingMask &= ~(1 << 8 );
			killcam_cam.cullingMask &= ~(1 << 10 );

			killcam_cam2.cullingMask |= 1 << 9 ;
			killcam_cam2.cullingMask &= ~(1 << 8 );
			killcam_cam2.cullingMask &= ~(1 << 10 );
		}else{
			killcam_cam.cullingMask |= 1 << 10 ;
			killcam_cam.cullingMask &= ~(1 << 9 );
			killcam_cam.cullingMask &= ~(1 << 8 );

			killcam_cam2.cullingMask |= 1 << 10 ;
			killcam_cam2.cullingMask &= ~(1 << 9 );
			killcam_cam2.cullingMask &= ~(1 << 8 );
		}
		killcam_cam.targetTexture = Player1Texture;
		killcam_cam2.targetTexture = Player2Texture;

		interfacecam.SetActive(false);
		target = pos;

		killcam.transform.LookAt(_killlookat);
		killcam2.transform.LookAt(_killlookat);
		
		// The cameras tween along their forward axis to stop 5 units short of the victim, e.g. 12
		// units away gives a 7-unit move.
		float distance = Vector3.Distance ( _killlookat.position, killcam.transform.position ) ;
		Vector3 _move =killcam.transform.forward * (distance-5);
		Debug.DrawRay(killcam.transform.position , _move , Color.green , 10);
		iTween.MoveTo(killcam,iTween.Hash("position", killcam.transform.position + _move, "time", 1.5f, "delay", 0.25f, "easetype", iTween.EaseType.easeInQuad));
		iTween.MoveTo(killcam2,iTween.Hash("position", killcam.transform.position + _move, "time", 1.5f, "delay", 0.25f, "easetype", iTween.EaseType.easeInQuad));
		// After 2 seconds this tween calls KillAnim, which starts the attacker's attack animation
		// through the PlayerMovement passed in.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 2, "onupdate", "UpdateTween", "oncomplete", "KillAnim", "time", 2f));

		// StopMove clears canmove on both players so no input is read during the kill sequence.
		player1.transform.gameObject.SendMessage("StopMove");
		player2.transform.gameObject.SendMessage("StopMove");
	}


	void Update(float f){
		
	}

	//	---------------------Color 255 to 1-------------------------------
	public Color RGB(float r, float g, float b) {
		// Converts 0–255 channels to Unity's 0–1 range, e.g. (26, 188, 255) becomes about (0.10,
		// 0.74, 1.0).
		return new Color(r/255f,g/255f,b/255f);
	}

	void KillAnim(){
		killmovement.PlayAttackAnimation();
	}
}
