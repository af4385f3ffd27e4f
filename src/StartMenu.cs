/*
 * Runs the two-player ready screen. Each player toggles ready with their own button, which lights
 * or darkens that player's bulb and shows "Ready". Once both are ready, the start prompt appears
 * and the Start button loads the "game" scene. Start must run first: it saves the bulbs' lit
 * colours and the prompt text before darkening everything, and Update restores those saved values.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {

    bool Player1Ready;
    bool Player2Ready;
    /// <summary>
    /// Set once Start is pressed, so later frames before the scene change ignore ready toggles and
    /// prompt updates.
    /// </summary>
    bool GameHasStarted; 
    public TextMesh Player1Text, Player2Text;
    public TextMesh StartText;
    public TextMesh StartText2;

    public GameObject Player1Bulb, Player1BulbLight, Player2Bulb, Player2BulbLight;

    /// <summary>
    /// SaveRedLight comes from Player2Bulb and SaveBlueLight from Player1Bulb, so each player's
    /// ready toggle restores the matching colour.
    /// </summary>
    Color SaveRedLight;
    Color SaveBlueLight;
    string SaveStartText, SaveStartText2;

	// Use this for initialization
	void Start () 
    {
        StartText.gameObject.SetActive(false);
        StartText2.gameObject.SetActive(false);
        // The prompt as the scene holds it, shown again whenever both players are ready.
        SaveStartText = StartText.text;
        SaveStartText2 = StartText2.text;

        // Both colours have to be read before the lines below overwrite material 1, or the lit
        // colour would be lost.
        SaveRedLight = Player2Bulb.renderer.materials[1].color;
        SaveBlueLight = Player1Bulb.renderer.materials[1].color;

        // Giving material 1 the colour of material 0 and a plain Diffuse shader makes the bulb
        // look unlit until its player readies.
        Player1Bulb.renderer.materials[1].color = Player1Bulb.renderer.materials[0].color;

        Player1Bulb.renderer.materials[1].shader = Shader.Find("Diffuse");
        Player1BulbLight.SetActive(false);

        Player2Bulb.renderer.materials[1].color = Player2Bulb.renderer.materials[0].color;
        Player2Bulb.renderer.materials[1].shader = Shader.Find("Diffuse");
        Player2BulbLight.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Checked outside the GameHasStarted guard, so Back works even after Start has been
        // pressed.
        if (Input.GetButtonDown("Back"))
            Application.LoadLevel("Credits");

        if(!GameHasStarted)
        {
            
            //Player 1
            if (Input.GetButtonDown("Blue0"))
            {
                // Each press flips the state, so a second press un-readies the player.
                Player1Ready = !Player1Ready;
                AudioManager.instance.selectbulb.Play();
                // The saved lit colour and the self-illuminating shader switch the bulb back on; a
                // second press sets it dark again as Start did.
                Player1Bulb.renderer.materials[1].color = Player1Ready ? SaveBlueLight : Player1Bulb.renderer.materials[0].color;
                Player1Bulb.renderer.materials[1].shader = Shader.Find(Player1Ready ? "Self-Illumin/VertexLit" : "Diffuse");
                Player1BulbLight.SetActive(Player1Ready);
                Player1Text.text = Player1Ready ? "Ready" : string.Empty;
            }
                
            //Player 2
            if (Input.GetButtonDown("Blue1"))
            {
                Player2Ready = !Player2Ready;
                AudioManager.instance.selectbulb.Play();
                // Mirrors player 1, using the colour saved from Player2Bulb.
                Player2Bulb.renderer.materials[1].color = Player2Ready ? SaveRedLight : Player2Bulb.renderer.materials[0].color;
                Player2Bulb.renderer.materials[1].shader = Shader.Find(Player2Ready ? "Self-Illumin/VertexLit" : "Diffuse");
                Player2BulbLight.SetActive(Player2Ready);
                Player2Text.text = Player2Ready ? "Ready" : string.Empty;
            }
               

            // Checked every frame, so the prompt objects are re-enabled and their saved text
            // rewritten for as long as both players stay ready.
            if (Player1Ready && Player2Ready)
            {
                StartText.gameObject.SetActive(true);
                StartText2.gameObject.SetActive(true);
                StartText.text = SaveStartText;
                StartText2.text = SaveStartText2;

                // Start only counts while both players are ready in this same frame.
                if (Input.GetButtonDown("Start"))
                {
                    GameHasStarted = true;
                    StartText.text = "Starting";
                    StartText2.text = "Starting";
                    Player1Text.text = string.Empty;
                    Player2Text.text = string.Empty;
                    Application.LoadLevel("game");
                }
            }
            else
            {
                // The prompt objects stay active once shown and are only emptied here. Example:
                // both players ready, then player 1 presses Blue0 again, and the prompt goes blank
                // until both are ready again.
                StartText.text = string.Empty;
                StartText2.text = string.Empty;
            }
        }
	}
}
