using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class SelfAds : MonoBehaviour {

	public string gameName;

	public Orientation orientation;

	/// <summary>
	/// These are column indexes into one '$'-separated ad row. A row is used only if it has exactly
	/// LENGTH columns.
	/// </summary>
	private static int NAME = 0;
	private static int OBJECTIVE = 1;
	private static int PORTRAIT_ANDROID = 2;
	private static int PORTRAIT_IOS = 3;
	private static int LANDSCAPE_ANDROID = 4;
	private static int LANDSCAPE_IOS = 5;
	private static int LINK_ANDROID = 6;
	private static int LINK_IOS = 7;
	private static int LENGTH = 8;

	private string url = string.Empty;
	private string linkIOS = "https://itunes.apple.com/us/app/cube-beat/id1193199009?l=es&ls=1&mt=8";
	private string linkAndroid = "https://play.google.com/store/apps/details?id=com.MitedexStudios.HyperSwitch";

    public Sprite iOSImg;
    public Sprite androidImg;

    public Image image;
    private string adName = string.Empty;

    private string insertSelfAdsInfo = "http://ads.example/SelfAds/InsertSelfAdsInfo.php";
    private string insertSelfAdsDownload = "http://ads.example/SelfAds/InsertSelfAdsInfoDownload.php";


    private void Awake()
    {
        // The ad canvas shows only the first time this runs on the device. After that, the stored
        // "Loaded" value makes Awake destroy the whole canvas. Any other stored value is
        // overwritten, and the canvas is kept that time.
        bool b = false;
        if (PlayerPrefs.HasKey("SelfAds"))
        {
            if (PlayerPrefs.GetString("SelfAds").Equals("Loaded"))
            {
                b = true;
            }
            else
            {
                PlayerPrefs.SetString("SelfAds", "Loaded");
            }
        }
        else
        {
            PlayerPrefs.SetString("SelfAds", "Loaded");
        }

        if (b)
        {
            Destroy(GetComponentInParent<Canvas>().gameObject);
        }
    }

    // Use this for initialization
    IEnumerator Start () {
        // The Android sprite stays as the placeholder unless a server image loads.
        image.sprite = androidImg;
        // Create a request
        string petitionURL = "http://ads.example/SelfAds/petition.php";
        WWW webAdList = new WWW(petitionURL);
        yield return webAdList;

        // If the request fails, nothing else changes and the placeholder stays.
        if (!string.IsNullOrEmpty(webAdList.error))
        {
            Debug.Log(webAdList.error);
            yield break;
        }

        List<int> adsSelected = new List<int>();

        // We detect the row of the mysql
        string[] listAds = webAdList.text.Split(new char[] { '#' });

        // for each row of the mysql we create a array
        string[][] adArray = new string[listAds.Length-1][];
        for (int i = 0; i < listAds.Length-1; i++)
        {
            // An empty row leaves its adArray slot null. adsSelected only holds indexes of filled
            // rows, so null slots are never read.
            if (!listAds[i].Equals(string.Empty))
            {
                // We detect the column of the mysql
                adArray[i] = listAds[i].Split(new char[] { '$' });

                // This row is the id of the games in wich can be this add publicited
                string[] idGames = adArray[i][OBJECTIVE].Split(new char[] { ',' });

                // for every id existing in this row
                for(int j = 0; j < idGames.Length; j++)
                {
                    // Trim
                    idGames[j] = idGames[j].Replace(" ", string.Empty);
                    // If the game has the same id as this game, then this ad is valid
                    if (idGames[j].Equals(gameName))
                    {
                        adsSelected.Add(i);
                    }
                }
            }
        }

        // If exist any ad for this game
        if(adsSelected.Count > 0)
        {
            // We select a random array
            int random = UnityEngine.Random.Range(0, adsSelected.Count);
            Debug.Log("Selected Ad:" + adsSelected[random] + ", " + adArray[adsSelected[random]][NAME]);
            adName = adArray[adsSelected[random]][NAME];
            // Only the Android image and link columns are read here, and the SO value sent is
            // always ANDROID.
            string SO = "ANDROID";
            // We aument the number of times that the ad is selectedW
            StartCoroutine(InsertIntoSelfAds(gameName, adName, SO));

            // We select the url of the image
            string[] adSelected = adArray[adsSelected[random]];
            // If the row has a different column count, the coroutine ends and the placeholder
            // sprite stays.
            if (adSelected.Length == LENGTH)
            {
                if (orientation == Orientation.Portrait)
                {
                    petitionURL = adSelected[PORTRAIT_ANDROID];
                }
                else
                {
                    petitionURL = adSelected[LANDSCAPE_ANDROID];
                }
            }
            else
            {
                yield break;
            }

            WWW webImg = new WWW(petitionURL);
            yield return webImg;

            if (!string.IsNullOrEmpty(webImg.error))
            {
                Debug.Log(webImg.error);
            }
            else
            {
                // The links are replaced only after the image loads, so a failed download keeps
                // the default store links.
                if (adSelected.Length == LENGTH)
                {
                    linkAndroid = adSelected[LINK_ANDROID];
                    linkIOS = adSelected[LINK_IOS];
                }

                // We insert the texture in the logo
                Texture2D iconTexture = webImg.texture;
                // The pivot is the centre of the image, at 100 pixels per unit.
                Sprite iconSprite = Sprite.Create(iconTexture,
                    new Rect(0f, 0f, iconTexture.width, iconTexture.height),
                    new Vector2(.5f, .5f), 100f);
                // Inject our icon sprite into the Image UI component
                image.sprite = iconSprite;
            }
        }

        yield return null;
    }

    /// <summary>
    ///   This function insert in the server de game and adname
    /// </summary>
    /// <param name="Game"> Name of the game </param>
    /// <param name="Ad"> Name of the ad </param>
    /// <param name="SO"> Name of the SO</param>
    public IEnumerator InsertIntoSelfAds(string Game, string Ad, string SO)
    {
        WWWForm insertSelfAdsInfoForm = new WWWForm();
        Debug.Log(Game);
        Debug.Log(Ad);
        Debug.Log(SO);

        insertSelfAdsInfoForm.AddField("Game", Game);
        insertSelfAdsInfoForm.AddField("Ad", Ad);
        insertSelfAdsInfoForm.AddField("SO", SO);


        WWW connection = new WWW(insertSelfAdsInfo, insertSelfAdsInfoForm);

        yield return connection;
    }

    /// <summary>
    ///   This function insert in the server de game and adname
    /// </summary>
    /// <param name="Game"> Name of the game </param>
    /// <param name="Ad"> Name of the ad </param>
    /// <param name="SO"> Name of the SO</param>
    public IEnumerator InsertIntoSelfAdsDownload(string Game, string Ad, string SO)
    {
        WWWForm insertSelfAdsDownloadForm = new WWWForm();
        Debug.Log(Game);
        Debug.Log(Ad);
        Debug.Log(SO);

        insertSelfAdsDownloadForm.AddField("Game", Game);
        insertSelfAdsDownloadForm.AddField("Ad", Ad);
        insertSelfAdsDownloadForm.AddField("SO", SO);


        WWW connection = new WWW(insertSelfAdsDownload, insertSelfAdsDownloadForm);

        // Destroying the canvas also removes this component at the end of the frame, which ends
        // this coroutine. The request has already started by then.
        Destroy(GetComponentInParent<Canvas>().gameObject);
        yield return connection;
    }


    /// <summary>
    ///   When this object is clicked go to the link of the ad
    /// </summary>
    public void OnClick()
    {
        string SO = "ANDROID";
        // The Android link opens whether or not an ad loaded. With no ad, adName is still empty
        // when the download is recorded.
        Application.OpenURL(linkAndroid);
        StartCoroutine(InsertIntoSelfAdsDownload(gameName, adName, SO));
    }

}
