using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour {

	public static SettingManager Instance;

	private string FACEBOOK_LINK = "http://www.links.example/archives/3863?a=ent/";

    private string YOUTUBE_LINK = "http://www.links.example/archives/3863?a=ercent";

    private string MoreGamesLink = string.Empty;
    private string RateUsLink = string.Empty;

    public Image BGMImage;
    public Image SFXImage;

    public Sprite[] BGMImages;
    public Sprite[] SFXImages;

    private void Awake()
    {
        Instance = this;


#if UNITY_IOS
        MoreGamesLink = "http://www.links.example/archives/3863?a=4961566335&l=en";
        RateUsLink = "http://www.links.example/archives/3863?a=ucky_monster3";
#endif

#if UNITY_ANDROID
        MoreGamesLink = "http://www.links.example/archives/3863?a=9366979601471884";
        RateUsLink = "http://www.links.example/archives/3863?a=m.percent.ugacha";
#endif



  
    }


    public void Init()
    {
        SFXImage.sprite = SFXImages[SoundManager.Instacne.SFXmuted ? 0 : 1];
        SFXImage.SetNativeSize();

        BGMImage.sprite = BGMImages[SoundManager.Instacne.BGMmuted ? 0 : 1];
        BGMImage.SetNativeSize();
    }




    public void SetSFXMute()
    {
        SoundManager.Instacne.SetMute();
        SoundManager.Instacne.UI_Button();

        SFXImage.sprite = SFXImages[SoundManager.Instacne.SFXmuted ? 0 : 1];
        SFXImage.SetNativeSize();
    }

    public void SetBGMMute()
    {
        SoundManager.Instacne.SetBGMMute();
        SoundManager.Instacne.UI_Button();
 
        BGMImage.sprite = BGMImages[SoundManager.Instacne.BGMmuted ? 0 : 1];
        BGMImage.SetNativeSize();
    }


    public void JoinFB()
    {
        Application.OpenURL(FACEBOOK_LINK);
    }


    public void JoinYoutube()
	{
		Application.OpenURL(YOUTUBE_LINK);
	}


    public void JoinMoreGames()
    {
        Application.OpenURL(MoreGamesLink);
    }


    public void JoinRateUs()
    {
        Application.OpenURL(RateUsLink);
    }

}
