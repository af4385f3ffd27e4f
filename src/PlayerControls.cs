/*
 * Builds a player's input axis and button names by appending PlayerIndex, so both players share
 * one script. PlayerIndex 1 gives "Horizontal1", "RightBumper1" and so on, and these must exist in
 * the Input Manager.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour {

    public int PlayerIndex = 0;

    public string Horizontal = string.Empty;
    public string Vertical = string.Empty;
    public string Blue = string.Empty;
    public string Yellow = string.Empty;
    public string Red = string.Empty;
    public string Green = string.Empty;
    public string RightTrigger = string.Empty;
    public string RightBumper = string.Empty;

	// Use this for initialization
	void Start () {

        SetControls();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Runs in Start, so the names stay empty until then. Scripts that read them in Update get the
    /// suffixed names.
    /// </summary>
    private void SetControls() {
        Horizontal = "Horizontal" + PlayerIndex;
        Vertical = "Vertical" + PlayerIndex;
        Blue = "Blue" + PlayerIndex;
        Yellow = "Yellow" + PlayerIndex;
        Red = "Red" + PlayerIndex;
        Green = "Green" + PlayerIndex;
		RightTrigger = "RightTrigger" + PlayerIndex;
		RightBumper = "RightBumper" + PlayerIndex;
    }

}
