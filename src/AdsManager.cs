/*
 * Chooses an ad provider at startup from which named scene object exists, and ShowAds then shows a
 * single interstitial through that provider's child component while its showNum is still zero.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public string AdsType = string.Empty;
    void Start()
    {
        // GoogleAds wins if both objects exist; with neither, AdsType stays empty and ShowAds
        // shows nothing.
        if (GameObject.Find("GoogleAds") != null)
        {
            AdsType = "google";
        }
        else
        {
            if (GameObject.Find("AmazonAds") != null)
            {
                AdsType = "amazon";
            }
        }

    }
    public void ShowAds()
    {
        if (AdsType == "google")
        {
            var adsc = GameObject.Find("GoogleAds").transform.Find("adsChartboost").GetComponent<adsChartboost>();
            // ShowIn raises showNum, so any later call skips this branch.
            if (adsc.showNum == 0)
            {
                adsc.ShowIn();
                Debug.LogWarning("SHOW FINAL INTERSTETIAL");
            }
        }
        if (AdsType == "amazon")
        {
            var lanridorA = GameObject.Find("AmazonAds").transform.Find("lanridorAmazon").GetComponent<lanridorAmazon>();
            if (lanridorA.showNum == 0)
            {
                lanridorA.ShowIn();
                Debug.LogWarning("SHOW FINAL INTERSTETIAL");
            }
        }
    }
}
