/*
 * Shows an interstitial ad on each enable, only when DevelopmentMode reads exactly "false".
 */
using UnityEngine;

public class ShowInterstitial : MonoBehaviour
{
    private void OnEnable()
    {
        if (PlayerPrefs.GetString("DevelopmentMode") == "false")
        {
            AdsManager.Instance.showInterstatial();

        }

    }
}
