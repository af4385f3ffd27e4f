/*
 * Handles one player's hitbox attack. OnTriggerStay keeps canhit current against Player-tagged
 * colliders. Update shows the remaining cooldown as text and a shrinking charge bar, and reads the
 * bumper. A press while ready either kills, through Game.KillCam, or plays a miss with a sound and
 * a screen shake. HasKilled allows only one kill.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour {

	public GameObject ChargeBar1;
	public GameObject ChargeBar2;
	public PlayerControls MyControls;
	public GameObject HitBox;
	public float HitboxWidth = 15;
	public float HitboxLength = 15;
	public StatHolder TheStatholder;
	public TextMesh cooldown;
	private float AttackReloadTime = 4.8f;
	/// <summary>
	/// Starting at minus the reload time makes the attack ready from the first frame, because
	/// Time.time begins at zero.
	/// </summary>
	private float LastAttackTime = -4.8f;

	public bool HasKilled;

	private bool Active;

	private bool canhit;

	private PlayerMovement movescript;
	private Game gamescript;
	private bool hasplayed = true;
	public Transform killlookat;

	public GameObject OtherPlayer;

	private Animator RenTexAnim;

	void Start(){
		movescript = transform.parent.parent.GetComponent<PlayerMovement>();
		// Keeps the hitbox from interacting with its own player's collider, two levels up the
		// hierarchy.
		Physics.IgnoreCollision( gameObject.collider, transform.parent.parent.collider );

		gamescript = GameObject.Find("Main Camera").GetComponent<Game>();
		ChargeBar1.transform.localScale = new Vector3(ChargeBar1.transform.localScale.x,0,ChargeBar1.transform.localScale.z);
		ChargeBar2.transform.localScale = new Vector3(ChargeBar2.transform.localScale.x,0,ChargeBar2.transform.localScale.z);

		if (MyControls.PlayerIndex == 0){
			RenTexAnim = gamescript.Player1RenderTextureObject.GetComponent<Animator>();	
		}else{
			RenTexAnim = gamescript.Player2RenderTextureObject.GetComponent<Animator>();
		}
	}

    void Update(){
		
		if ( (LastAttackTime+AttackReloadTime)-Time.time > 0){
			// F0 rounds the seconds left, e.g. 4.6 remaining shows "5".
			cooldown.text = (((LastAttackTime+AttackReloadTime)-Time.time).ToString("F0"));
			RenTexAnim.SetBool("Shake", false);
			// The scale falls linearly from 2.346941 to 0 across the reload, e.g. 2.4 s after an
			// attack gives 0.02346941 × (100 − 50) ≈ 1.17.
			ChargeBar1.transform.localScale = new Vector3(ChargeBar1.transform.localScale.x ,0.02346941f * (100f-((Time.time - LastAttackTime)/(AttackReloadTime/100))) ,ChargeBar1.transform.localScale.z) ;
			ChargeBar2.transform.localScale = new Vector3(ChargeBar2.transform.localScale.x ,0.02346941f * (100f-((Time.time - LastAttackTime)/(AttackReloadTime/100))) ,ChargeBar2.transform.localScale.z) ;
			
		}else{
			cooldown.text = "0";
			ChargeBar1.transform.localScale = new Vector3(ChargeBar1.transform.localScale.x ,0,ChargeBar1.transform.localScale.z) ;
			ChargeBar2.transform.localScale = new Vector3(ChargeBar2.transform.localScale.x ,0,ChargeBar2.transform.localScale.z) ;
			// hasplayed is cleared by each attack, so the cooldown sound plays once when the
			// attack becomes ready again and not at startup.
			if (hasplayed == false){
				hasplayed = true;
				AudioManager.instance.cooldown.Play ();
			}
		}
        if(Input.GetButtonDown(MyControls.RightBumper) && Time.time >= LastAttackTime + AttackReloadTime){
            
			
			ChargeBar1.transform.localScale = new Vector3(ChargeBar1.transform.localScale.x,2.346941f,ChargeBar1.transform.localScale.z) ;
			ChargeBar2.transform.localScale = new Vector3(ChargeBar2.transform.localScale.x,2.346941f,ChargeBar2.transform.localScale.z) ;
			// Starts the reload whether or not the attack hits.
			LastAttackTime = Time.time;
			hasplayed = false;

            if(canhit && !HasKilled) {
                Kill(); 
            } else {
				movescript.PlaySimpleAttackAnimation();
				AudioManager.instance.fail.Play();
				RenTexAnim.SetBool("Shake", true);
            }
        }
    }

    void OnTriggerExit(Collider collision) {
        if(collision.transform.tag == "Player") {
            canhit = false;
        }
    }

    void OnTriggerStay(Collider collision) {
        HandleCollision(collision);
    }

    void HandleCollision(Collider collision) {
        // A hit needs the target's "ai" child on the same layer as this hitbox's parent, which
        // means the same colour, so a switch away while inside clears it again. Player-tagged objects
        // must have an "ai" child.
        if(collision.transform.tag == "Player") { 
            canhit = collision.transform.Find("ai").gameObject.layer == transform.parent.gameObject.layer;
        }
    }

    private void Kill() {
        // Guarded again here so that a second call cannot repeat the stats and the kill camera.
        if(!HasKilled) {
            HasKilled = true;
			
			TheStatholder.GetStats();
			
			gamescript.KillCam(transform.position, killlookat, movescript);

        }
    }

}
