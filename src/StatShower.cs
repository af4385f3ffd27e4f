/*
 * Shows each player's stored wins, defeats and fastest win, read once from PlayerPrefs at Start.
 * Buttons then lead to another match, the start menu or the credits.
 */
using UnityEngine;

public class StatShower : MonoBehaviour {


    public TextMesh Player1Text1;
    public TextMesh Player1Text2;
    public TextMesh Player1Text3;

    public TextMesh Player2Text1;
    public TextMesh Player2Text2;
    public TextMesh Player2Text3;
   
	// Use this for initialization
	void Start () 
    {
        Player1Text1.text = "Wins: " + PlayerPrefs.GetInt("PL1_VictoryCounter").ToString();
        Player1Text2.text = "Defeats: " + PlayerPrefs.GetInt("PL1_DefeatCounter").ToString();
        // F2 gives two decimals: 42.5 displays as "Fastest Win: 42.50s". A player with no recorded
        // win shows 0.00s.
        Player1Text3.text = "Fastest Win: " + PlayerPrefs.GetFloat("PL1_FastestVictoryTime").ToString("F2") + "s";

        Player2Text1.text = "Wins: " + PlayerPrefs.GetInt("PL2_VictoryCounter").ToString();
        Player2Text2.text = "Defeats: " + PlayerPrefs.GetInt("PL2_DefeatCounter").ToString();
        Player2Text3.text = "Fastest Win: " + PlayerPrefs.GetFloat("PL2_FastestVictoryTime").ToString("F2") + "s";
        
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Start goes straight back to the "game" scene and skips the ready screen.
        if (Input.GetButtonDown("Start"))
            Application.LoadLevel("game");

        if (Input.GetButtonDown("Red"))
            Application.LoadLevel("StartMenu");

        if (Input.GetButtonDown("Back"))
            Application.LoadLevel("Credits");
	}
}
