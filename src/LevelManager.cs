using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the HUD counters. Pickups increment them directly and R resets them in step with
/// MapManager's reload.
/// </summary>
public class LevelManager : MonoBehaviour
{

    private float startTime;
    public int CoinFound;
    public int ChestFound;
    public int NumberOfReset;
    public bool CheckPointUsed;
    public Text CoinFoundText;
    public Text ChestFoundText;
    public Text NumberOfResetText;
    public Text CheckPointUsedText;
    public Text TimerText;

    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        float t = Time.time - startTime;
        // Example: t = 125.7 gives "2" and "05"; seconds are truncated as the minutes are, so 59.6
        // shows as "0:59" and 60 rolls the minute to "1:00".
        string min = ((int)t / 60).ToString();
        string sec = ((int)t % 60).ToString("00");
        TimerText.text = min + ":" + sec;
        CoinFoundText.text = "Coins: " + CoinFound.ToString();
        ChestFoundText.text = "Chests: " + ChestFound.ToString();
        NumberOfResetText.text = "Resets: " + NumberOfReset.ToString();
        if (CheckPointUsed==true)
        {
            CheckPointUsedText.text = "Checkpoint used";
        }
        else
        {
            CheckPointUsedText.text = "Checkpoint not used";
        }
        // R here must match MapManager's R reload, which respawns the coins and chests whose
        // counts are zeroed here.
        if (Input.GetKeyDown(KeyCode.R))
        {
            NumberOfReset++;
            CoinFound = 0;
            ChestFound = 0;
            CheckPointUsed = false;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Toggles to mirror PlayerMovement, where E alternately drops and uses a checkpoint.
            CheckPointUsed = !CheckPointUsed;
        }


    }

    public void Exit()
    {
        TimerText.color = Color.yellow;
    }
}
