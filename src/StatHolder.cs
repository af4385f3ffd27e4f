/*
 * Keeps each player's win count, defeat count and fastest win time in PlayerPrefs, so they persist
 * between sessions. Start seeds any missing key with zero and notes when the match began.
 * GetStats, when called, gives one win and one defeat according to PL1Attack.HasKilled and may
 * update the winner's fastest time.
 */
using UnityEngine;
using System.Collections;

public class StatHolder : MonoBehaviour {

    public PlayerAttack PL1Attack;
    public PlayerAttack PL2Attack;
    float StartTimeMatch;

    Hashtable Player1Stats = new Hashtable();
    Hashtable Player2Stats = new Hashtable();
   
	// Use this for initialization
	void Start () 
    {
        // Seeding the keys means the reads in GetStats start from zero on a first run.
        if (!PlayerPrefs.HasKey("PL1_VictoryCounter"))
            PlayerPrefs.SetInt("PL1_VictoryCounter", 0);

        if (!PlayerPrefs.HasKey("PL1_DefeatCounter"))
            PlayerPrefs.SetInt("PL1_DefeatCounter", 0);

        if (!PlayerPrefs.HasKey("PL1_FastestVictoryTime"))
            PlayerPrefs.SetInt("PL1_FastestVictoryTime", 0);

        if (!PlayerPrefs.HasKey("PL2_VictoryCounter"))
            PlayerPrefs.SetInt("PL2_VictoryCounter", 0);

        if (!PlayerPrefs.HasKey("PL2_DefeatCounter"))
            PlayerPrefs.SetInt("PL2_DefeatCounter", 0);

        if (!PlayerPrefs.HasKey("PL2_FastestVictoryTime"))
            PlayerPrefs.SetInt("PL2_FastestVictoryTime", 0);

        // Win times are measured from this component's Start.
        StartTimeMatch = Time.time;
        
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void GetStats()
    {
        float TimeBetweenMatches = Time.time - StartTimeMatch;

        // Whenever PL1Attack.HasKilled is false, player 2 gets the win, whatever PL2Attack holds.
        if(PL1Attack.HasKilled)
        {

            PlayerPrefs.SetInt("PL1_VictoryCounter", PlayerPrefs.GetInt("PL1_VictoryCounter") + 1);
            PlayerPrefs.SetInt("PL2_DefeatCounter", PlayerPrefs.GetInt("PL2_DefeatCounter") + 1);

            // A stored zero means no record yet, so the first win is always kept. Example: stored
            // 0 and a 42.5 s win stores 42.5; a later 30 s win replaces it, but a 50 s win does
            // not.
            if (TimeBetweenMatches < PlayerPrefs.GetFloat("PL1_FastestVictoryTime") || PlayerPrefs.GetFloat("PL1_FastestVictoryTime") == 0)
                PlayerPrefs.SetFloat("PL1_FastestVictoryTime", TimeBetweenMatches);
        }else
        {

            PlayerPrefs.SetInt("PL2_VictoryCounter", PlayerPrefs.GetInt("PL2_VictoryCounter") + 1);
            PlayerPrefs.SetInt("PL1_DefeatCounter", PlayerPrefs.GetInt("PL1_DefeatCounter") + 1);

            if (TimeBetweenMatches < PlayerPrefs.GetFloat("PL2_FastestVictoryTime") || PlayerPrefs.GetFloat("PL2_FastestVictoryTime") == 0)
                PlayerPrefs.SetFloat("PL2_FastestVictoryTime", TimeBetweenMatches);
        }
       
    }
}
