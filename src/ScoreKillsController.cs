/*
 * Counts kills in static state, so other code can change or read the count without a reference.
 * Start zeroes it. The refresh called after each change has no body.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreKillsController : MonoBehaviour {

    public static int kills;
    public static Text killCountText;

    // Use this for initialization
    void Start() {
        kills = 0;
    }

    // Update is called once per frame
    void Update() {

    }

    public static void IncreaseKillCount()
    {
        kills++;
        ResetScoreText();
    }

    public static void DecreaseKillCount()
    {
        kills--;
        ResetScoreText();
    }

    public static void ResetKillCount()
    {
        kills = 0;
        ResetScoreText();
    }

    public static int GetKills()
    {
        return kills;
    }

    protected static void ResetScoreText()
    {
    }
}
