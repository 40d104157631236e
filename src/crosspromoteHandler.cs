using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class crosspromoteHandler : MonoBehaviour {

    public Button[] banners;
    private bool showBanner;
    int index;

    void ListBanner () {
        banners = GetComponentsInChildren<Button> (true);
    }

    void OnEnable () {
        // Banners are collected from the children, including inactive ones, only when none were
        // assigned.
        if (banners.Length <= 0)
            ListBanner ();

        ShowBanner ();
    }

    void OnDisable () {
        HideBanner ();
    }

    void HideBanner () {
        showBanner = false;
        // Stopping by name works because the coroutine was started by name.
        StopCoroutine ("BannerTransition");
    }

    void ShowBanner () {
        showBanner = true;
        StartCoroutine ("BannerTransition");
    }

    void DisableBanners () {
        for (int i = 0; i < banners.Length; i++) {
            banners[i].gameObject.SetActive(false);
        }
    }

    public void ClickedBanner(string url){
        Application.OpenURL(url);
    }

    IEnumerator BannerTransition () {
        // All banners are hidden, so one left showing when the component was disabled does not stay.
        // Rotation starts from a random banner. Each pass hides the current one, steps to the next
        // (wrapping to 0), shows it and waits 5 seconds.
        DisableBanners ();
        index = Random.Range(0, banners.Length);
        
        while (showBanner) {
            banners[index].gameObject.SetActive(false);

            if (index < banners.Length - 1) {
                index++;
            } else {
                index = 0;
            }

            banners[index].gameObject.SetActive(true);
            yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (5f));
        }
    }
}
