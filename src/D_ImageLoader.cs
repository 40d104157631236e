using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// This class is used to load external images through network and save it in local system.
/// </summary>
public class D_ImageLoader : MonoBehaviour
{

    /// <summary>
    /// The UI Image being used to display the image with.
    /// </summary>
    public Image mImage;
    public GameObject loadingLoader;
    public Button loaderBtn;
    private string url = string.Empty;

    /// <summary>
    /// Load image from the URL.
    /// </summary>
    /// <param name="url"> The url.</param>
    public void LoadUrl(string url)
    {
        // The image stays clear until loading ends. A coroutine cannot start on an inactive
        // object, so while inactive only the url is stored.
        this.url = url;
        mImage.color = Color.clear;
        if (gameObject.activeSelf)
        {
            DownloadImageOrLoad();
        }
    }

    public void SetButton(Action callback)
    {
        // Does nothing when no button is assigned.
        if(loaderBtn) {
            btnCallback = callback;
            loaderBtn.onClick.RemoveListener(OnBtnClick);
            loaderBtn.onClick.AddListener(OnBtnClick);
        }
    }

    Action btnCallback = null;
    void OnBtnClick() {
        if (btnCallback != null) {
            btnCallback();
        }
    }

    private void DownloadImageOrLoad()
    {
        mImage.gameObject.SetActive(false);
        loadingLoader.gameObject.SetActive(true);
        // The url doubles as the key passed to the download. A download still running for an
        // earlier url is stopped, so only the latest url sets the image.
        StopAllCoroutines();
        StartCoroutine(DownloadImage(url, LoadImage));
    }

    /// <summary>
    /// Determines whether the image is saved in disk with the specified key.
    /// </summary>
    /// <returns><c>true</c> if the image is saved in disk with the specified key; otherwise, <c>false</c>.</returns>
    /// <param name="key">Unique Key</param>
    private bool IsImageSavedInDisk(string key)
    {
        string fileName = key.Replace('/', '-').Replace('/', '-');
        string localPath = Application.persistentDataPath + "/" + fileName;
        bool isImageSaved;
        byte[] bytes;
        try
        {
            bytes = System.IO.File.ReadAllBytes(localPath);
            downloadTexture = new Texture2D(100, 100, TextureFormat.ARGB32, false);
            downloadTexture.LoadImage(bytes);
            isImageSaved = true;
        }
        catch (FileNotFoundException)
        {
            isImageSaved = false;
        }
        return isImageSaved;
    }

    /// <summary>
    /// Downloads the image.
    /// </summary>
    /// <returns>The image.</returns>
    /// <param name="key">Unique Key.</param>
    /// <param name="onDownloadComplete">On download complete.</param>
    private IEnumerator DownloadImage(string key, Action onDownloadComplete)
    {
        WWW www = new WWW(key);

        yield return www;
        Debug.Log("Link Banner: "+www.url);
        // Both success and failure end with the image shown and the loader hidden. A failure
        // leaves a white image with no sprite.
        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                downloadTexture = www.texture;
                onDownloadComplete();
            }
            catch (System.ArgumentNullException e)
            {
                Debug.LogException(e);
                OnImageFail();
            }
        }
        else
        {
            OnImageFail();
        }
    }

    void OnImageFail()
    {
        Debug.Log("Image loader OnImageFail");
        mImage.color = Color.white;
        mImage.sprite = null;
        mImage.gameObject.SetActive(true);
        loadingLoader.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the image.
    /// </summary>
    private void LoadImage()
    {
        mImage.color = Color.white;
        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        mImage.sprite = Sprite.Create(downloadTexture, new Rect(0, 0, downloadTexture.width, downloadTexture.height), new Vector2());
        mImage.gameObject.SetActive(true);
        loadingLoader.gameObject.SetActive(false);
    }

    Texture2D downloadTexture;

    /// <summary>
    /// Saves the image to disk.
    /// </summary>
    /// <param name="key">Unique Key.</param>
    private void SaveImageToDisk(string key)
    {
        string fileName = key.Replace('/', '-').Replace('/', '-');
        byte[] bytes = downloadTexture.EncodeToPNG();
        string localPath = Application.persistentDataPath + "/" + fileName;
        System.IO.File.WriteAllBytes(localPath, bytes);
    }
}
