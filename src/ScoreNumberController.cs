using UnityEngine;
using UnityEngine.UI;

public class ScoreNumberController : MonoBehaviour {

    public static int scoreNumber;

    public static Text scoreNumberText;

    /// <summary>
    /// Points per level survived, multiplied by the level count.
    /// </summary>
    public static int LEVELS_SURVIVED_POINTS = 1000;
	// Use this for initialization
	void Start () {
        scoreNumber = 0;
        scoreNumberText = GameObject.Find("ScoreNumber").GetComponent<Text>();
        scoreNumberText.text = "0000000";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void gainScorePoints(int points) {
        scoreNumber += points;
        ResetScoreText();
    }

    public static void loseScorePoints(int points) {
        scoreNumber -= points;
        ResetScoreText();
    }

    public static void increasePoints()
    {
        scoreNumber += 1;
        ResetScoreText();
    }

    public static void decreasePoints() {
        scoreNumber -= 1;
        ResetScoreText();
    }

    public static void ResetScore() {
        // The -1 relies on ResetScoreText clamping it, which leaves the score at 0 and the text at
        // seven zeros.
        scoreNumber = -1;
        ResetScoreText();
    }

    public static int getScoreNumber() {
        return scoreNumber;
    }

    public static void finishedLevelPoints(int levelsFinished){
        // Example: finishing with 3 levels survived adds 3000.
        scoreNumber += levelsFinished * LEVELS_SURVIVED_POINTS;
        ResetScoreText();
    }

    //Corrects the display of the score number
    protected static void ResetScoreText() {
        //If 0,000,000 is the minimum that can be displayed, correct the
        //display string to just be that
        if (scoreNumber < 0)
        {
            scoreNumberText.text = "0000000";
            scoreNumber = 0;
        }
        else
        {
            // Example: 1234 shows as "0001234"; a score over seven digits shows in full.
            scoreNumberText.text = scoreNumber.ToString().PadLeft(7).Replace(' ', '0');
        }  
    }
}
