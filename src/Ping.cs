using UnityEngine;

public class Ping : MonoBehaviour {

	private float speed = 15;
	
	private enum Anim {Big,Small}
	private Anim anim;	//Is the object growing or shrinking
	
	private Renderer _renderer;
	private Transform _transform;
	
	private float scale;

	// Use this for initialization
	void Start () {
		_renderer = renderer;
		_transform = transform;
		// Tilts the ping 90 degrees on x so it lies flat.
		_transform.eulerAngles = new Vector3(90,0,0);
	}
	
	public void SetColor( string type ){
		// SetColor runs right after Instantiate, before Start, so the renderer may not be cached
		// yet.
		if (_renderer == null) 
			_renderer = renderer;
		// Type strings match PlayerMovement._type. Any other value leaves the prefab's colour.
		switch(type){
		case "Red":
			_renderer.material.color = new Color(1,0,0,1);
			break;
		case "Blue":
			_renderer.material.color = new Color(0,0,1,1);
			break;
		case "Green":
			_renderer.material.color = new Color(0,1,0,1);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (anim == Anim.Big){
			// Grows at 15 per second to 4.5 (about 0.3 s), then shrinks back to 0 and destroys
			// itself.
			if (scale < 4.5){
				scale += ( Time.deltaTime * speed);
				_transform.localScale = new Vector3(scale,scale,scale);
			}
			else
			{
				anim = Anim.Small;	//Change the pings now for same loops
			}
		}else{
			if (scale > 0)
			{
				scale -= ( Time.deltaTime * speed);
				_transform.localScale = new Vector3(scale,scale,scale);
			}
			else
			{
				Destroy (gameObject);
			}
		}
	}
}
