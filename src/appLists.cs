/*
 * Fills one app entry in a list: sets its title and description text, loads its icon from a URL in
 * a coroutine, and opens its link when asked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text.RegularExpressions;

public class appLists : MonoBehaviour {
	public string appUrl;
	public Text AppTitleTxt;
	public Text AppDesTxt;
	public Image appImg;
	void Start () {
	}

	public void RealLoadImage1( string srtt )
    {
        StartCoroutine(RealLoadImage(srtt));
    }

	public void OpenAppUrl()
	{
		// Regex.Unescape turns backslash escapes in the stored text into plain characters;
		// setAppDes does the same.
		Application.OpenURL(Regex.Unescape( appUrl));
	}
public void setAppTitle(string appTitle)
{
	AppTitleTxt.text = appTitle;
}
public void setAppDes(string appDes)
{
	if(appDes != null)
	{
	AppDesTxt.text =Regex.Unescape( appDes);
	}
}

public IEnumerator RealLoadImage(string url)
    {
        WWW imageURLWWW = new WWW(url);

        yield return imageURLWWW;


        if (imageURLWWW.texture != null ){
			// The sprite always takes a 400x400 region from the texture's bottom-left corner with
			// a bottom-left pivot, whatever the downloaded image's size.
			Sprite sprite = Sprite.Create(imageURLWWW.texture, new Rect(0, 0, 400, 400), Vector2.zero);
			appImg.sprite = sprite;
		}
        imageURLWWW.Dispose();
    }
}
