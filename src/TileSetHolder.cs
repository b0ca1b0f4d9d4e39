/*
 * Loads every visual style's tile and background prefabs at Start and hands out the arrays for the
 * chosen style; the choice is a static index, so GetVisualStyle and every holder share it.
 */
using UnityEngine;

public class TileSetHolder : MonoBehaviour {
    private GameObject[][] TileSets;
    private GameObject[][] TileSetBackgrounds;
    private static int visualStyle;
	private string[] names = new string[]{"Library","Cave","Castle","Garden"};
	

	// Use this for initialization
	public void Start () {
		ChooseNewVisualStyle();
		TileSets = new GameObject[names.Length][];
		for (int i = 0 ; i < names.Length; i++) {
			TileSets[i] = new GameObject[19];
			for (int j = 0; j < 19; j++) {
				// Paths are style name plus index, e.g. names[1] with j = 3 loads Prefabs/PGC
				// Test/Tiles/Cave3.
				TileSets[i][j] = Resources.Load("Prefabs/PGC Test/Tiles/"+names[i]+j) as GameObject;
			}
		}
		
		TileSetBackgrounds = new GameObject[names.Length][];
		for (int i = 0; i < names.Length; i++) {
			TileSetBackgrounds[i] = new GameObject[4];
			for (int j = 0; j < 4; j++) {
				TileSetBackgrounds[i][j] = Resources.Load("Prefabs/PGC Test/Backgrounds/"+names[i]+j) as GameObject;
			}
		}
	}
    public void ChooseNewVisualStyle(){
        // Integer Random.Range excludes its maximum, so the index runs from 0 to 3.
        visualStyle = UnityEngine.Random.Range(0, names.Length);
    }

    public GameObject[] getTileSet() {
        return TileSets[visualStyle];
    }

    public GameObject[] getBackgroundSet() {
        return TileSetBackgrounds[visualStyle];
    }
	
	public static int GetVisualStyle() {
		return visualStyle;
	}
}
