using UnityEngine;

public class Credits : MonoBehaviour {

	private float MoveSpeed = 1.1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.position+= new Vector3(0, MoveSpeed * Time.deltaTime, 0 );
		if (Input.GetButtonDown("Red")){
			Application.LoadLevel("StartMenu");
		}
		// Returns to the menu once the credits scroll past y 13, or earlier on Red.
		if (gameObject.transform.position.y > 13){
			Application.LoadLevel("StartMenu");
		}
	}
}
