/*
 * NorvarixAds fills the static dataWWW string, and GetData polls every frame until it is
 * non-empty. SetData then parses the caption, link and image URL from the JSON. The image
 * downloads into a sprite shared by the pulsing button and the detail image. The link opens only
 * if it is an absolute http or https URL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class NorvarixAdsUI : MonoBehaviour
{
    [SerializeField]
    private Window AdsWindow;
    
	[Space(10)]
	[SerializeField]
	private Text Name;

	[SerializeField]
	private Image Image;
	
	[SerializeField]
	private Image ButtonImage;
	
	[SerializeField]
	private float scaleSpeed = 1f;

	private string URL;
	public static string dataWWW = "";

	[SerializeField]
	private Text AD;

	[Space(10)]
	[SerializeField]
	private AnimationCurve ScaleCurve;

	 void Start(){
		ButtonImage.enabled = false;
    	Name.text = "";
		StartCoroutine(GetData());
		StartCoroutine(ChangeScale());
    }

    private IEnumerator GetData(){
		// If that fetch never succeeds, dataWWW stays empty and this loop waits for the object's
		// whole lifetime.
		while(dataWWW == ""){
			yield return null;
		}
		if(JSON.Parse(dataWWW) != null){
			SetData();
		}
    }

	public void SetData()
    {
		JSONNode dataJSON = JSON.Parse(dataWWW);

		Name.text = dataJSON["caption"];
		URL = dataJSON["url"];

		StartCoroutine(LoadImage(dataJSON["image"]));
	}

    private IEnumerator LoadImage(string imageURL)
    {
		WWW www = new WWW(imageURL);
        yield return www;
        if (www.error == null)
        {
            Texture2D texture = www.texture;
            ButtonImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
		// These run even after a failed download, which leaves the button showing whatever sprite
		// it already had.
		ButtonImage.enabled = true;
		AD.enabled = true;
		Image.sprite = ButtonImage.sprite;
    }

    private IEnumerator ChangeScale()
    {
        while(true){
            // PingPong makes a 0–1–0 triangle wave. With scaleSpeed 1 and Time.time 1.3 it gives
            // 0.7, and the curve maps that to a uniform scale.
            float scale = Mathf.PingPong(Time.time * scaleSpeed, 1);
            ButtonImage.gameObject.transform.localScale = new Vector3(ScaleCurve.Evaluate(scale), ScaleCurve.Evaluate(scale), ScaleCurve.Evaluate(scale));
			yield return null;
		}
    }

	public void OnClick_OpenLinkWindow()
	{
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
        AdsWindow.Open();
		
	}

	public void OnClick_CloseLinkWindow()
	{
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
        AdsWindow.Close();
	}

	public void OnClick_NorvarixLink()
	{
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
        if (IsWebLink(URL))
        {
            Application.OpenURL(URL);
        }
		OnClick_CloseLinkWindow();
	}

	private static bool IsWebLink(string link)
	{
		System.Uri uri;
		return System.Uri.TryCreate(link, System.UriKind.Absolute, out uri)
			&& (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
	}
}
