using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Polls PlayerPrefs string flags every frame. Each flag is reset to "no" once handled, so it acts
/// only once.
/// </summary>
public class RewardedVideoChecker : MonoBehaviour {

   public GameObject getMoreCoinsButton;

    public GameObject rewardedNotAvailableDlg;
    public Text coins;

    private void Start()
    {
        // Stays hidden until Update sees the "ActiveRewardedButton" flag.
        getMoreCoinsButton.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        if  (PlayerPrefs.GetString("ActiveRewardedButton", "no") == "yes"){
            getMoreCoinsButton.SetActive(true);
			}
            
        

        if (PlayerPrefs.GetString("RewardedVideoFinished", "no") == "yes") {
            GiveReward();
        }

        if (PlayerPrefs.GetString("RewardedNotShown", "no") == "yes")
        {
            RewardedNotAvailable();
        }
    }

    public void GiveReward()
    {
        onRewardedVideoFinishedActions();
        // Clearing this flag stops Update from granting the reward again next frame.
        PlayerPrefs.SetString("RewardedVideoFinished", "no");
        PlayerPrefs.SetString("RewardedShown", "no");
        ExecuteRewardedCode();
    }

    private void RewardedNotAvailable()
    {
        rewardedNotAvailableDlg.SetActive(true);
        // Reset so the dialog opens only once per failed attempt.
        PlayerPrefs.SetString("RewardedNotShown", "no");
        onRewardedVideoFinishedActions();
    }

    private void onRewardedVideoFinishedActions()
    {
        // here you should configure the code you require to execute on Rewarded video finished or skipped ..
        // the bellow example will just do the following on either Rewarded video finished or skipped :
        PlayerPrefs.SetString("ActiveRewardedButton", "no");
        getMoreCoinsButton.SetActive(false);
    }

    public void onOk()
    {
       
        rewardedNotAvailableDlg.SetActive(false);
    }

    public void ExecuteRewardedCode()
    {
        // A missing "Coins" key reads as 0, so 250 coins become 1250.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1000);
        coins.text = PlayerPrefs.GetInt("Coins").ToString();
        
    }

 
}
