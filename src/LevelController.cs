/*
 * Keeps the running build cost, copied into fundsText on every set, and checks for a win. Goals
 * tagged "Goal Target" are found again on each check. When every goal reports a connection, the
 * level-complete toast is shown and GameController moves on to the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {

    public GameObject[] goalArr;
    public ToastText toastText;
    public Text fundsText;
    private int totalCost;

    public int TotalCost
    {
        set
        { 
            totalCost = value;
            fundsText.text = "" + totalCost;
        }
        get
        {
            return totalCost;
        }
    }
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void InitGoalArr()
    {
        goalArr = GameObject.FindGameObjectsWithTag("Goal Target");
    }

    public void CheckWinConditions()
    {
        InitGoalArr();

        // A scene without goals is never counted as won.
        if (goalArr.Length == 0)
            return;

        bool goalsConnected = true;
        foreach(GameObject g in goalArr)
        {
            if(!g.GetComponent<GoalController>().IsConnected())
            {
                goalsConnected = false;
                break;
            }
        }

        if(goalsConnected)
        {
            toastText.ShowText("Level completed. Credits spend: " + TotalCost, 2.0f);
            WinRoutine();
        }
    }

    void WinRoutine()
    {
        GameObject.Find("GameController").GetComponent<GameController>().NextLevel();
    }
}
