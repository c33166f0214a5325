using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches the cross-promotion JSON and hands it to NorvarixAdsUI through a static field.
/// </summary>
public class NorvarixAds : MonoBehaviour
{
    string NorvarixId = "YOUR_APP_ID";

    void Start(){
		StartCoroutine(LoadNorvarixAds());
    }

	public IEnumerator LoadNorvarixAds()
    {
		// Russian system language gets "/rus/". Every other language gets "/eng/".
		string language = Application.systemLanguage == SystemLanguage.Russian ? "/rus/" : "/eng/";
		string url = "http://ads.example/api/startscreen/" + NorvarixId + language;
        WWW www = new WWW(url);
        yield return www;
        // Only success sets dataWWW, so on error the UI keeps waiting forever.
        if (www.error == null)
        {
			NorvarixAdsUI.dataWWW = www.text;
        }
        else {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }
}
