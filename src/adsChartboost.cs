/*
 * Shows a Chartboost interstitial once about a second after start and can repeat it every
 * ShowDelay seconds; ShowIn counts its shows in showNum for callers that check it.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class adsChartboost : MonoBehaviour
{
    private bool show;
    public bool showInGame; //для автоматического показа интере
    public int ShowDelay; //задержка показа в секундах
    private float btimer;
    public int showNum; //количество показов за игровую сессию

    private void Start()
    {
        show = false;
        StartCoroutine("Delay");
        btimer = 0;
    }

    IEnumerator Delay()
    {
        // OnGUI sees show become true and shows the ad once; this path does not raise showNum.
        yield return new WaitForSeconds(1f);
        show = true;
    }
    public void ShowIn()
    {
        showNum++;
        Chartboost.showInterstitial(CBLocation.Default);
    }
    void Update()
    {
        btimer += Time.deltaTime;
        // Example: ShowDelay 30 shows an ad about every 30 seconds, while 0 turns repeats off.
        if (btimer > ShowDelay && ShowDelay != 0 && showInGame == true)
        {
            ShowIn();
            btimer = 0;
        }
    }
    private void OnGUI()
    {
        if (show == true)
        {
            show = false;
            Chartboost.showInterstitial(CBLocation.Default);

            Debug.Log("ads");
        }
    }
}
