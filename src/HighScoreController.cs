/*
 * Keeps the best score in static state and saves it to PlayerPrefs under one key. It shows the
 * score zero-padded in a text object found by name. Start must run before setHighScore, because it
 * sets the text field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HighScoreController : MonoBehaviour {

    public static int highScore;
    public static Text highScoreText;
    // Use this for initialization
    void Start () {
        highScore = PlayerPrefs.GetInt("High Score");
        highScoreText = GameObject.Find("HighScoreNumber").GetComponent<Text>();
        ResetScoreText();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void setHighScore(int newHighScore) 
    {
        highScore = newHighScore;
        PlayerPrefs.SetInt("High Score", highScore);
        ResetScoreText();
    }

    public static int getHighScore()
    {
        return highScore;
    }

    protected static void ResetScoreText()
    {
        if (highScore < 0)
        {
            highScoreText.text = "0000000";
            highScore = 0;
        }
        else
        {
            // Spaces from PadLeft become zeros, so 4250 shows as 0004250. Longer numbers are not
            // cut.
            highScoreText.text = highScore.ToString().PadLeft(7).Replace(' ', '0');
        }
    }
}
