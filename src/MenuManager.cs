/*
 * Switches the menu between its screens: main, options, credits, shop and the two skin shops, and
 * records the visible one in menuState. Each Open method enables its target canvas, starts that
 * panel's open animation and starts a close animation on the panel being replaced. It hands that
 * close animation an End method, which hides the canvases that are no longer shown. OpenBack maps
 * each non-main state to its parent screen and runs when Escape is pressed. Start applies the
 * saved audio settings and opens the shop or the main screen, depending on the game state at
 * entry.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using TMPro;


public class MenuManager : MonoBehaviour
{
	public GameObject cnvMainMenu;
	public GameObject cnvOptions;
	public GameObject cnvCredits;
	public GameObject cnvShop;
	public GameObject cnvShopSkins;
	public GameObject cnvShopPlayerSkins;
	public GameObject cnvRewardGems;

	public PanelInOutAnimation pnlMenuAnim;
	public PanelInOutAnimation pnlOptionsAnim;
	public PanelInOutAnimation pnlShopAnim;
	public PanelInOutAnimation pnlCreditsAnim;
	public PanelInOutAnimation pnlSkinsAnim;
	public PanelInOutAnimation pnlPlayerSkinsAnim;

	/// <summary>
	/// Defaults to Main, so Escape is ignored until another screen has been opened.
	/// </summary>
	private MenuState menuState;

	//Toggles
	private Toggle tgMusic;
	private Toggle tgSound;

	/// <summary>
	/// Both skin shops share ShopSkins because both lead back to the shop.
	/// </summary>
	private enum MenuState
	{
		Main,
		Options,
		Credits,
		Shop,
		ShopSkins
	}

	private void Start()
	{
		// Entering in the Shop state opens the shop directly; in both cases the state is then set
		// to MainMenu.
		if(Singleton<GameManager>.Instance.GetState() == State.Shop) {
			OpenShop();
		} else {
			OpenMain();
		}

		Singleton<GameManager>.Instance.SetState(State.MainMenu);

		//Cambiar música Activada/Desactivada
		if (Singleton<SaveManager>.Instance.saveData.MusicOn)
		{
			Singleton<AudioManager>.Instance.MusicChange(true, false);
		}
		else
		{
			Singleton<AudioManager>.Instance.MusicChange(false, false);
		}
		//Cambiar sonidos Activada/Desactivada
		if (Singleton<SaveManager>.Instance.saveData.SoundOn)
		{
			Singleton<AudioManager>.Instance.SoundChange(true);
		}
		else
		{
			Singleton<AudioManager>.Instance.SoundChange(false);
		}
			
		
		if (!Singleton<AudioManager>.Instance.CompareMusicClips(0))
		{
			Singleton<AudioManager>.Instance.PlayMenuSong();
		}
	}

	private void Update()
	{
		// On the main screen Escape does nothing; on any other screen it goes through OpenBack.
		if (menuState != MenuState.Main)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OpenBack();
			}
		}
	}

	#region OPEN TYPE ANIMATION

	/// <summary>
	/// Hides the other canvases at once instead of through an animation callback, so it works as
	/// the first screen opened from Start.
	/// </summary>
	public void OpenMain()
	{
		cnvMainMenu.SetActive(true);
		menuState = MenuState.Main;

		pnlMenuAnim.OpenFromBigAnimation();

		cnvOptions.SetActive(false);
		cnvCredits.SetActive(false);
		cnvShop.SetActive(false);
		cnvRewardGems.SetActive(false);
		
	}

	/// <summary>
	/// Backs out of options or the shop; all three possible source panels get EndOpenMain as their
	/// close callback, so the same deactivations can run more than once.
	/// </summary>
	public void OpenMainFromDown()
	{
		cnvMainMenu.SetActive(true);
		menuState = MenuState.Main;

		pnlMenuAnim.OpenFromSmallAnimation();
		pnlOptionsAnim.CloseToBigAnimation(EndOpenMain);
		pnlCreditsAnim.CloseToBigAnimation(EndOpenMain);
		pnlShopAnim.CloseToBigAnimation(EndOpenMain);
	}

	public void EndOpenMain()
	{
		cnvOptions.SetActive(false);
		cnvCredits.SetActive(false);
		cnvShop.SetActive(false);
		cnvRewardGems.SetActive(false);
	}

	/// <summary>
	/// Opened from main: the main panel shrinks away, and EndOpenOptions then hides it along with
	/// the other canvases.
	/// </summary>
	public void OpenOptions()
	{
		cnvOptions.SetActive(true);
		menuState = MenuState.Options;

		pnlOptionsAnim.OpenFromBigAnimation();

		pnlMenuAnim.CloseToSmallAnimation(EndOpenOptions);
		Analytics.CustomEvent("open_settings");
	}

	/// <summary>
	/// Reached from credits through OpenBack, so only the credits panel is closed.
	/// </summary>
	public void OpenOptionsFromDown()
	{
		cnvOptions.SetActive(true);
		menuState = MenuState.Options;

		pnlOptionsAnim.OpenFromSmallAnimation();

		pnlCreditsAnim.CloseToBigAnimation(EndOpenOptions);
	}

	public void EndOpenOptions()
	{
		cnvMainMenu.SetActive(false);
		cnvCredits.SetActive(false);
		cnvShop.SetActive(false);
		cnvRewardGems.SetActive(false);
	}

	public void OpenCredits()
	{
		cnvCredits.SetActive(true);
		menuState = MenuState.Credits;

		pnlCreditsAnim.OpenFromBigAnimation();

		pnlOptionsAnim.CloseToSmallAnimation(EndOpenCredits);
	}

	public void EndOpenCredits()
	{
		cnvOptions.SetActive(false);
		cnvMainMenu.SetActive(false);
		cnvShop.SetActive(false);
		cnvRewardGems.SetActive(false);
	}

	/// <summary>
	/// Also called from Start when the menu is entered in the Shop state.
	/// </summary>
	public void OpenShop()
	{
		cnvShop.SetActive(true);
		menuState = MenuState.Shop;

		pnlShopAnim.OpenFromBigAnimation();
		pnlMenuAnim.CloseToSmallAnimation(EndOpenShop);
		Analytics.CustomEvent("open_shop");
	}

	/// <summary>
	/// Closes both skin panels because both skin shops share the ShopSkins state and either one may
	/// be open.
	/// </summary>
	public void OpenShopFromDown()
	{
		cnvShop.SetActive(true);
		menuState = MenuState.Shop;

		pnlShopAnim.OpenFromSmallAnimation();
		pnlSkinsAnim.CloseToBigAnimation(EndOpenShop);
		pnlPlayerSkinsAnim.CloseToBigAnimation(EndOpenShop);
	}

	/// <summary>
	/// Besides hiding the other screens, shows the gem counter built from the saved gem count.
	/// </summary>
	public void EndOpenShop()
	{
		cnvCredits.SetActive(false);
		cnvOptions.SetActive(false);
		cnvMainMenu.SetActive(false);
		cnvShopSkins.SetActive(false);
		cnvShopPlayerSkins.SetActive(false);

		cnvRewardGems.SetActive(true);
		// For example, 120 saved gems gives the text "120<sprite=1>", where the tag draws a
		// TextMeshPro sprite; cnvRewardGems must carry a TextMeshProUGUI component.
		cnvRewardGems.GetComponent<TextMeshProUGUI>().text = "" + Singleton<SaveManager>.Instance.saveData.NumGems + "<sprite=1>";
	}

	public void OpenSkinShop()
	{
		cnvShopSkins.SetActive(true);
		menuState = MenuState.ShopSkins;

		pnlSkinsAnim.OpenFromBigAnimation();
		pnlShopAnim.CloseToSmallAnimation(EndOpenSkinShop);
	}

	/// <summary>
	/// Hides only the shop canvas and keeps the gem counter visible inside the skin shop.
	/// </summary>
	public void EndOpenSkinShop()
	{
		cnvShop.SetActive(false);
		cnvRewardGems.SetActive(true);
	}

	public void OpenPlayerSkinShop()
	{
		cnvShopPlayerSkins.SetActive(true);
		menuState = MenuState.ShopSkins;

		pnlPlayerSkinsAnim.OpenFromBigAnimation();
		pnlShopAnim.CloseToSmallAnimation(EndOpenPlayerSkinShop);
	}

	public void EndOpenPlayerSkinShop()
	{
		cnvShop.SetActive(false);
		cnvRewardGems.SetActive(true);
	}

	#endregion OPEN TYPE ANIMATION

	public void OpenBack()
	{
		// Main has no case, so calling OpenBack there does nothing.
		switch (menuState)
		{
			case MenuState.Shop:
				OpenMainFromDown();
				break;
			case MenuState.Credits:
				OpenOptionsFromDown();
				break;
			case MenuState.Options:
				OpenMainFromDown();
				break;
			case MenuState.ShopSkins:
				OpenShopFromDown();
				break;
		}
	}

	/// <summary>
	/// The main panel animates out first, and the scene change waits for EndOpenSelectorScene.
	/// </summary>
	public void OpenSelectorScene()
	{
		pnlMenuAnim.CloseToBigAnimation(EndOpenSelectorScene);
	}

	public void EndOpenSelectorScene()
	{
		// Players whose save data shows no tutorial played go to the tutorial instead of the world
		// selector.
		if (!Singleton<SaveManager>.Instance.saveData.hasPlayTutorial)
		{
			Singleton<MitedexSceneManager>.Instance.OpenScene(SceneType.Tutorial);
		}
		else
		{
			Singleton<MitedexSceneManager>.Instance.OpenScene(SceneType.WorldSelector);
		}
	}

	public void OpenTutorial()
	{
		Singleton<MitedexSceneManager>.Instance.OpenScene(SceneType.Tutorial);
	}

	/// <summary>
	/// Passes true as the second argument, unlike the startup call in Start, which passes false.
	/// </summary>
	public void ChangeMusic()
	{
		Singleton<AudioManager>.Instance.MusicChange(Singleton<SaveManager>.Instance.saveData.MusicOn, true);
	}

	public void ChangeSound()
	{
		Singleton<AudioManager>.Instance.SoundChange(Singleton<SaveManager>.Instance.saveData.SoundOn);
	}

	public void FacebookOnClick()
	{
		Application.OpenURL("https://www.facebook.com/examplestudio");
	}

	public void TwitterOnClick()
	{
		Application.OpenURL("https://twitter.com/examplestudio");
	}

	public void WebOnClick()
	{
		Application.OpenURL("https://www.studio.example");
	}

	/// <summary>
	/// Indexes 0 to 18 each open one fixed external page; any other value opens nothing.
	/// </summary>
	public void SongOnClick(int song)
	{
		switch (song)
		{
			case 0:
				Application.OpenURL("https://soundcloud.com/example-artist/adventures");
				break;
			case 1:
				Application.OpenURL("https://youtu.be/aVSLV8KMwPQ");
				break;
			case 2:
				Application.OpenURL("https://youtu.be/iEyS09E-E8w");
				break;
			case 3:
				Application.OpenURL("https://youtu.be/inIDQ64y_zg");
				break;
			case 4:
				Application.OpenURL("https://youtu.be/O9osFwesmFg");
				break;
			case 5:
				Application.OpenURL("https://youtu.be/S-gBTBTHYh8");
				break;
			case 6:
				Application.OpenURL("https://www.youtube.com/watch?v=FijbmQVEXKw ");
				break;
			case 7:
				Application.OpenURL("http://www.newgrounds.com/audio/listen/731550");
				break;
			case 8:
				Application.OpenURL("http://www.newgrounds.com/audio/listen/719453");
				break;
			case 9:
				Application.OpenURL("http://www.newgrounds.com/audio/listen/659464");
				break;
			case 10:
				Application.OpenURL("http://www.newgrounds.com/audio/listen/692689");
				break;
			case 11:
				Application.OpenURL("http://www.newgrounds.com/audio/listen/726044");
				break;
			case 12:
				Application.OpenURL("http://www.newgrounds.com/audio/listen/717970");
				break;
			case 13:
				Application.OpenURL("http://freemusicarchive.org/music/Sample_Composer/Big_Splash/Sample_Composer_-_01_-_Smoke");
				break;
			case 14:
				Application.OpenURL("http://freemusicarchive.org/music/Demo_Musician/Broken_Parts/Demo_Musician_-_Broken_Parts_-_13_Crux");
				break;
			case 15:
				Application.OpenURL("https://youtu.be/0gRQX1Xte0A");
				break;
			case 16:
				Application.OpenURL("https://youtu.be/xZDYu5azS-c");
				break;
			case 17:
				Application.OpenURL("https://www.youtube.com/watch?v=mSDgZVzATNs");
				break;
			case 18:
				Application.OpenURL("https://www.newgrounds.com/audio/listen/764898");
				break;
		}

	}

	public void RateOnClick()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.ExampleStudio.HyperSwitch");
	}

	public void ShowRanking()
	{
		Singleton<SocialManager>.Instance.ShowRanking();
	}

	public void ShowAchievements()
	{
		Singleton<SocialManager>.Instance.ShowAchievements();
	}
}
