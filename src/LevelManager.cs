/*
 * Builds the selected level when the gameplay scene starts. loadLevel maps activeLevel N to index
 * N − 1 in levels and startingPoints, switches that level on, and enables the player that
 * GamePlayManager chose in Awake, moving it to the start point. It also switches on the level's
 * car and bike where that level has them. It holds the mid-level enemy groups that
 * GamePlayManager.Update activates at kill thresholds.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public GamePlayManager gpm;
    /// <summary>
    /// Indexed by level minus one; levels, startingPoints, levelCar and levelBike are all read at
    /// index 9, so each needs at least ten entries for level 10 to load.
    /// </summary>
    public GameObject[] levels;
    public GameObject[] startingPoints;
    /// <summary>
    /// These groups are switched on by GamePlayManager.Update, not here, once the level's first
    /// kill threshold is reached.
    /// </summary>
    public GameObject level2Enemy;
    public GameObject level3Enemy;
    public GameObject level5Enemy;
    public GameObject level7Enemy;
    public GameObject level8Enemy;
    public GameObject level9Enemy;
    /// <summary>
    /// Not every slot is read: level 3 gets no vehicle, levels 7 and 9 only a bike, and level 8
    /// only a car.
    /// </summary>
    public GameObject[] levelCar;
    public GameObject[] levelBike;
    public int level = 1;

    // Use this for initialization
    void Awake () {

    }

    /// <summary>
    /// Objects have no fixed Awake order, so reading gpm.player here in Start ensures
    /// GamePlayManager.Awake has already picked it.
    /// </summary>
    void Start() {
        loadLevel();
    }

    /// <summary>
    /// Example: activeLevel 4 activates levels[3], places the player at startingPoints[3], and
    /// enables levelCar[3] and levelBike[3]. A value outside 1–10 falls to default and switches
    /// nothing on.
    /// </summary>
    public void loadLevel()
    {
        switch (GameConstants.activeLevel)
        {
            case 1:
                levels[0].SetActive(true);
                gpm.player.SetActive(true);
                // Both position and rotation are copied, so the player starts facing the way the
                // start marker faces.
                gpm.player.transform.position = startingPoints[0].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[0].gameObject.transform.rotation;
                levelCar[0].SetActive(true);
                levelBike[0].SetActive(true);
                break;
            case 2:
                levels[1].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[1].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[1].gameObject.transform.rotation;
                levelCar[1].SetActive(true);
                levelBike[1].SetActive(true);
                break;
            case 3:
                levels[2].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[2].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[2].gameObject.transform.rotation;
                break;
            case 4:
                levels[3].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[3].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[3].gameObject.transform.rotation;
                levelCar[3].SetActive(true);
                levelBike[3].SetActive(true);
                break;
            case 5:
                levels[4].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[4].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[4].gameObject.transform.rotation;
                levelCar[4].SetActive(true);
                levelBike[4].SetActive(true);
                break;
            case 6:
                levels[5].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[5].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[5].gameObject.transform.rotation;
                levelCar[5].SetActive(true);
                levelBike[5].SetActive(true);
                break;
            case 7:
                levels[6].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[6].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[6].gameObject.transform.rotation;
                levelBike[6].SetActive(true);
                break;
            case 8:
                levels[7].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[7].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[7].gameObject.transform.rotation;
                levelCar[7].SetActive(true);
                break;
            case 9:
                levels[8].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[8].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[8].gameObject.transform.rotation;
                levelBike[8].SetActive(true);
                break;
            case 10:
                levels[9].SetActive(true);
                gpm.player.SetActive(true);
                gpm.player.transform.position = startingPoints[9].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[9].gameObject.transform.rotation;
                levelCar[9].SetActive(true);
                levelBike[9].SetActive(true);
                break;
            default: break;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
