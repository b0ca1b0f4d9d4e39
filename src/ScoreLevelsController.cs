/*
 * Counts levels survived in static state, starting at -1, so the first increase only reaches 0.
 * From then on, each increase awards 1000 times the new count. For example, reaching 1 gives 1000
 * points and reaching 2 gives 2000.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreLevelsController : MonoBehaviour {

    public static int levelsSurvived;
    private static int MIN_LEVELS_SURVIVED = 1;
    public static Text levelCountText;

    // Use this for initialization
    void Start() {
        levelsSurvived = -1;
    }

    // Update is called once per frame
    void Update() {

    }

    public static void IncreaseLevelCount()
    {
        levelsSurvived++;
        // A count of 0 is below the minimum of 1, so that step earns no points.
        if (getLevelsSurvived() >= MIN_LEVELS_SURVIVED)
        {
            ScoreNumberController.finishedLevelPoints(getLevelsSurvived());
        }
        ResetScoreText();
    }

    public static void DecreaseLevelCount()
    {
        levelsSurvived--;
        ResetScoreText();
    }

    public static void ResetLevelCount()
    {
        levelsSurvived = -1;
        ResetScoreText();
    }

    public static int getLevelsSurvived()
    {
        return levelsSurvived;
    }

    protected static void ResetScoreText()
    {
    }
}
