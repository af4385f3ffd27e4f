/*
 * Drives one player robot. The robot drops into the arena, then moves and turns with the stick,
 * emits a coloured ping every arealimit seconds, and changes colour on the colour buttons. A
 * colour sets the robot's layer and tint and limits its camera to that colour's layer, which
 * decides which robots the player sees and whom its hitbox can hit. It also holds the end-of-match
 * chain: attack, slow motion, the other player's death, then the stat screen.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {


	public enum Colour { Blue, Red, Green };   

	private Colour m_State = Colour.Blue;                       //Current Color of Player (Default: Blue)

    private CharacterController cc;							 //Reference to specific Character Controller for player, separate from rigidbody
    public PlayerControls MyControls;

	
	public GameObject MyModel;

	public GameObject art;

    public Material mat;

	public Renderer warning;
	public Camera cam;

	private GameObject pyramid;

	
    private Transform _transform;

    private float MovementSpeed = 3.5f;
    private float RotateSpeed = 11.1f;

    private bool canmove = false;

	private float areatimer;
	private float arealimit = 10f;

    private string _type;

    private bool cooleffect = false;

    public Animator animator;

	private float switchtimer;
	private float currentswitchtimer;

	private bool firstping = true;
	
	
	void Awake () {
		//Assign myself a random z position(in effect though it's the y axis)
		//Each waypoint will act as a lane setter, each waypoint will have a different y and total separate coordinates, so each player can start off in some lane
		GameObject[] _waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
		// Starts above a random waypoint's x and z at an integer height of 9 to 14, since the
		// integer Random.Range excludes 15.
		int _index = Random.Range(0, _waypoints.Length);
		
		transform.position = new Vector3(_waypoints[_index].transform.position.x, Random.Range(9,15), _waypoints[_index].transform.position.z);
	}

	void Start () {
		
		cc = GetComponent<CharacterController>();
		_transform = transform;

        art = _transform.Find("ai").gameObject;

        animator = art.GetComponent<Animator>();
        mat = art.transform.Find("Robot").Find("robot_Torso").renderer.materials[1];
        // On this first call firstping is still true, so even Blue, which equals the default
        // m_State, is applied without a ping or sound.
        if ( MyControls.PlayerIndex == 0)
            SwitchState(Colour.Blue);
        else
            SwitchState(Colour.Red);

		pyramid = MyModel.transform.Find ("Pyramid").gameObject;

		// Input is ignored until the drop to y 0.19 finishes and StartDone sets canmove.
		iTween.MoveTo(gameObject, iTween.Hash("y", 0.19f, "time", 1f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "StartDone", "delay", 0.5f));

		if (cooleffect)
			arealimit = 2f;

		warning = _transform.Find("playerGUI").Find("warning").GetComponent<Renderer>();
		warning.enabled = false;

	}

	public void StartDone(){
		canmove = true;
	}
	public void StopMove(){
		canmove = false;
	}
	void Update () {

        

		if (canmove){
			areatimer+=Time.deltaTime;

			// A ping of the current colour marks the player every arealimit seconds. Without
			// cooleffect the timer resets after each ping, and colour switches reset it too.
			if ( areatimer >= arealimit ){
				Ping (_type);
				if (!cooleffect)
					areatimer = 0;
			}

			// Vertical is negated so that pushing the stick up moves along +z.
			Vector3 m_MoveDirection = new Vector3(Input.GetAxis(MyControls.Horizontal), 0, -Input.GetAxis(MyControls.Vertical));	//Determines direction to move

	        Vector3 m_Velocity = Vector3.zero;									//No velocity yet, so zero

			if (m_MoveDirection != Vector3.zero){
			   // Normalising keeps diagonal input from being faster. At 3.5 units/s and 60 fps
			   // each frame moves about 0.058 units.
			   m_Velocity = m_MoveDirection.normalized * MovementSpeed;	//Store velocity in a temporary var     
			   m_Velocity *= Time.deltaTime;										//Dampen velocity
			}
			
			
			// cc.velocity reflects the previous Move, so the animation lags input by a frame.
			animator.SetFloat("Speed", cc.velocity.magnitude);
			
			cc.Move ( m_Velocity );													//Move according to velocity

			//Make Player Turn From Movement Axis'
			float step = RotateSpeed * Time.deltaTime;

			// Turns at most 11.1 × deltaTime radians per frame toward the input, and the model
			// copies the art's facing.
			Vector3 newDir = Vector3.RotateTowards( art.transform.forward, m_MoveDirection, step, 0f);
			art.transform.rotation = Quaternion.LookRotation(newDir);
			MyModel.transform.rotation = Quaternion.LookRotation(newDir);
			
			
			switchtimer-=Time.deltaTime;
			//Determine When The Player Sets Themselves To Red
			if (switchtimer <=0){
				// All three buttons are tested in the same frame. If Red and Blue are pressed
				// together from Green, Red is applied and then Blue, giving two pings and ending
				// on Blue.
				if(Input.GetButtonDown(MyControls.Red)) 
					SwitchState(Colour.Red);
				if(Input.GetButtonDown(MyControls.Green))
					SwitchState(Colour.Green);
				if(Input.GetButtonDown(MyControls.Blue)) 
					SwitchState(Colour.Blue);
			}
		}
    }

    //Function to simplify the state switching
	void SwitchState(Colour _State){
		//Check if state is different to prevent spamming
		if (_State == m_State && !firstping) 	return;	//Go no further, if it's the same colour
		
		// Blocks further colour buttons for half a second.
		switchtimer = 0.5f;
		
		m_State = _State;

		int layer =8;
		string texture = "Art/Materials/Blue";
		if (!cooleffect)
			areatimer = 0;

		switch (m_State){
            case Colour.Red: layer = 8; texture = "Art/Materials/Red";
				// The camera shows only this colour's layer among 8 to 10, so the player sees only
				// robots of its own colour.
				cam.cullingMask |= 1 << 8 ;
				cam.cullingMask &= ~(1 << 9 );
				cam.cullingMask &= ~(1 << 10 );
            	_type = "Red";
            	mat.color = RGB(255,0,0);
            	break;
			case Colour.Green: layer = 9;  texture = "Art/Materials/Green";
				cam.cullingMask |= 1 << 9 ;
				cam.cullingMask &= ~(1 << 8 );
				cam.cullingMask &= ~(1 << 10 );
            	_type = "Green";
            	mat.color = RGB(0,255,0);
            	break;
            case Colour.Blue: layer = 10; texture = "Art/Materials/Blue"; 
				cam.cullingMask |= 1 << 10 ;
				cam.cullingMask &= ~(1 << 9 );
				cam.cullingMask &= ~(1 << 8 );
            	_type = "Blue";
            	mat.color = RGB(26,188,255);
            	break;
		}
			// MyModel gets the layer on itself only, while art and all its children are set
			// recursively for the hitbox check.
			MyModel.layer = layer;
			SetLayerRecursively( art,  layer);
		
		// The initial colour from Start is silent, and every later switch pings and plays the
		// switch sound.
		if (!firstping){
			Ping (_type);
			AudioManager.instance.colourswitch.Play();
		} else {
			firstping = false;
		}
	}

	private void Ping( string type ){
        // The ping prefab must carry a Ping component, which gets "Red", "Green" or "Blue" as its
        // colour.
        GameObject _p = Instantiate( Resources.Load("Prefabs/Ping"), _transform.position, Quaternion.identity ) as GameObject;  //Instantiate the local ping prefab
        Ping _ping = _p.GetComponent<Ping>();
        _ping.SetColor( type );
	}
	
//	---------------------Color 255 to 1-------------------------------
	public Color RGB(float r, float g, float b) {
		return new Color(r/255f,g/255f,b/255f);
	}
	
	void SetLayerRecursively( GameObject _obj, int _newlayer)
	{
		_obj.layer = _newlayer;

		foreach (Transform child in _obj.transform)
		{
			SetLayerRecursively(child.gameObject, _newlayer);
		}
	}

	public ParticleSystem sparks;
	public void PlaySimpleAttackAnimation(){
		sparks.Emit (100);
		AudioManager.instance.zap.Play();
		animator.SetTrigger ("Attack");
	}
	public void PlayAttackAnimation(){
		AudioManager.instance.slomo.Play();
		// After 1 second HackAnimation runs, which is the next step of the kill chain started by
		// Game.KillAnim.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 2, "onupdate", "UpdateTween", "oncomplete", "HackAnimation", "time", 1f));
	}

	public void HackAnimation(){

		// Quarter speed lasts until Complete restores it.
		Time.timeScale = 0.25f;
		AudioManager.instance.zap.Play();

		animator.SetTrigger ("Attack");
		sparks.Emit (100);
		
		DeathAnim();

	}

	public void PlayDeathAnimation(){
		animator.SetTrigger("Death");
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 2, "onupdate", "UpdateTween", "oncomplete", "Complete", "time", 1.5f));
	}
	
	public void Complete(){
		// timeScale survives scene loads, so it is reset before the stat screen opens.
		Time.timeScale = 1;
		Application.LoadLevel ("StatScreen");
		//Go to the stat screen
	}

	public void DeathAnim(){


		// Finds the opponent by object name, so the player objects must be named "PlayerPrefab1"
		// and "PlayerPrefab2".
		if (MyControls.PlayerIndex == 0){

			PlayerMovement move2 = GameObject.Find("PlayerPrefab2").GetComponent<PlayerMovement>();
			move2.PlayDeathAnimation();
		}
			else{
		
			PlayerMovement move1 = GameObject.Find("PlayerPrefab1").GetComponent<PlayerMovement>();
			move1.PlayDeathAnimation();
		}
		
	}

	
	/// <summary>
	/// Named by the "onupdate" of the tweens here, and it ignores the value.
	/// </summary>
	public void UpdateTween(float f){
		
	}
}
