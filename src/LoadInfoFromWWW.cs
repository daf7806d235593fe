/*
 * Shows a news panel. Start first asks Info.php whether news is available and destroys this object
 * unless the answer is exactly "ok". It then loads the news text and image for the current
 * language into the panel. The text is split on '*': the first part is shown and the second is
 * kept as the button's link.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadInfoFromWWW : MonoBehaviour
{
    const string myWWW = "http://news.example/News/";
    [SerializeField] Text myText;
    [SerializeField] Text topText;
    [SerializeField] Text buttonText;
    [SerializeField] RawImage myImage;
    [SerializeField] GameObject panel;
    [SerializeField] Button myButton;
    string[] datas;
    // Use this for initialization
    IEnumerator Start ()
    {
        myButton.onClick.AddListener(() => { GoButtonLink(); });
        string lang = Localization.langCode;

        topText.text = Localization.getLocalizedString("Info");
        buttonText.text = Localization.getLocalizedString("Click");
        WWW wwwOk = new WWW(myWWW + "Info.php");
        yield return wwwOk;
        if (wwwOk.text != "ok")
        {
            wwwOk.Dispose();
            DestroyThis();
            yield break;
        }
        wwwOk.Dispose();
        panel.SetActive(true);
        WWW www = new WWW(myWWW + lang + "/News.php");
        yield return www;
        // Text without any '*' gives a single part, so the button does nothing.
        datas = www.text.Split('*');
        www.Dispose();
        myText.text = datas[0];
        WWW wwwImg = new WWW(myWWW + lang + "/News.png");
        yield return wwwImg;
        myImage.texture = wwwImg.texture;
        wwwImg.Dispose();
    }

    void GoButtonLink()
    {
        if (datas == null || datas.Length < 2)
        {
            return;
        }
        System.Uri link;
        // Only an absolute http or https address, after trimming spaces, is opened.
        if (System.Uri.TryCreate(datas[1].Trim(), System.UriKind.Absolute, out link)
            && (link.Scheme == System.Uri.UriSchemeHttp || link.Scheme == System.Uri.UriSchemeHttps))
        {
            Application.OpenURL(datas[1]);
        }
    }

    public void DestroyThis()
    {
        Destroy(this);
        Destroy(gameObject);
    }
}
