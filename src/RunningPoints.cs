using UnityEngine;

public class RunningPoints : MonoBehaviour {

	/// <summary>
	/// These fields are static, so they are shared by every instance and survive scene reloads.
	/// </summary>
	private static int xPosition;
	private static int topXPosition;
	private static bool inGame;
	private static int counter;
	private static int currentLevel;
	static int INCREASE_POINT_NUM = 6;
	
	// Use this for initialization
	void Start () {
		xPosition = (int) this.transform.position.x;
		topXPosition = xPosition;
	}
	
	// Update is called once per frame
	void Update () {
		xPosition = (int) this.transform.position.x;
		// Points are only counted for new furthest whole-unit x positions while inGame is true.
		if (xPosition > topXPosition && inGame){
			topXPosition = xPosition;
			// Higher levels fill the counter faster, by currentLevel per new unit.
			counter = counter + currentLevel;
			// A point when the counter fills; what is left over counts toward the next one.
			if (counter >= INCREASE_POINT_NUM){
				ScoreNumberController.increasePoints();
				counter = counter - INCREASE_POINT_NUM;
			}
		}
	}
	
	public static void setInGame(bool newInGame){
		inGame = newInGame;
	}
	
	public static void resetRunningPoints(){
		xPosition = 0;
		topXPosition = 0;
		counter = 0;
		inGame = false;
	}
	
	public static void resetCurrentLevel(){
		currentLevel = 0;
	}
	
	public static void increaseCurrentLevel(){
		currentLevel++;
	}
	
	public static void decreaseCurrentLevel(){
		currentLevel--;
	}
}
