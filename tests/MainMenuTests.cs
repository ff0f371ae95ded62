/*
 * Each test starts the app at the main menu, level 0, and checks one path out of it: the camera
 * and photo library pickers, auto mode, the store, more apps, ads, music and the rate popup. Paid
 * states are set with App.Owned, and any check on a new start makes a new Host in the same data
 * folder so that PlayerPrefs carry over.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void SnapStoresThePhotoAndOpensCreativeModeWithIt()
	{
		App app = new App();
		Assert.Contains("device: camera open", app.Do("tap snap"));
		string photo = app.Photo(30, 40);
		Assert.Contains("Flurry: event creative", app.Do("pick " + photo, "wait 1"));
		// The picked path is kept in PlayerPrefs under "texfile", and level 1 loads with the
		// 30-pixel-wide photo.
		Assert.Equal(photo, PlayerPrefs.GetString("texfile"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(30, App.Get<CreativeLoader>().modelVisual.material.mainTexture.width);
	}

	[Fact]
	public void GalleryCancelHidesTheIndicatorAndTheMenuAnswersAgain()
	{
		App app = new App();
		Assert.Contains("device: photo library open", app.Do("tap galery"));
		Assert.True(App.Find("loading").renderer.enabled);
		// While the picker is open, a second tap does not open it again; after cancel the
		// indicator hides and taps work.
		Assert.DoesNotContain("open", app.Do("tap galery"));
		app.Do("cancel");
		Assert.False(App.Find("loading").renderer.enabled);
		Assert.Contains("device: photo library open", app.Do("tap galery"));
		app.Do("pick " + app.Photo(40, 30), "wait 1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AutoModeChoosesAModelAndHomeGoesBack()
	{
		App app = new App();
		app.Do("tap automode");
		Assert.False(App.Tappable("snap"));
		app.Do("tap nav-home");
		Assert.True(App.Tappable("snap"));
		Assert.False(App.Tappable("model1"));
		app.Auto(3);
		Assert.Equal(2, Application.loadedLevel);
		// Auto(3) taps model3; it is stored as automodel 2 and shows texture model2.
		Assert.Equal(2, PlayerPrefs.GetInt("automodel"));
		Assert.Equal("model2", App.Texture("model"));
	}

	[Fact]
	public void StoreOpensFromMenuAndNavBarAndPurchasesFailUnpaid()
	{
		App app = new App();
		string url = "open URL: market://details?id=" + Levels.PackageId;
		Assert.Contains(url, app.Do("tap iap"));
		app.Creative();
		Assert.Contains(url, app.Do("tap nav-iap"));
		IAPMenu iap = App.Get<IAPMenu>();
		TextMesh info = App.Get<InfoMenu>().txt;
		// Store buttons get an InputEvent directly through ProcessInput, with no tap.
		iap.ProcessInput(new InputEvent(0, Vector3.zero, Vector3.zero, iap.removeAds, InputEvent.State.BEGIN));
		app.Do("wait 1");
		// The stub store fails every purchase, and its message is shown in the info menu.
		Assert.StartsWith("Purchases are not", info.text);
		Assert.False(InAppPurchase.IsPurchased(InAppPurchase.Ads));
		app.Do("tap info-cancel");
		Assert.False(info.renderer.enabled);
		iap.ProcessInput(new InputEvent(0, Vector3.zero, Vector3.zero, iap.restore, InputEvent.State.BEGIN));
		app.Do("wait 1");
		// With nothing owned, restore lists nothing after "Restored ".
		Assert.Equal("Restored ", info.text);
		Assert.False(InAppPurchase.IsPurchased(InAppPurchase.All) || InAppPurchase.IsPurchased(InAppPurchase.Assets));
	}

	[Fact]
	public void MoreAppsAsksPlayHavenAndChartboost()
	{
		string log = new App().Do("tap nav-moreapps");
		Assert.Contains("PlayHaven: content request more_games", log);
		Assert.Contains("Chartboost: more apps shown", log);
	}

	[Fact]
	public void AdsShowForUnpaidUsersOnly()
	{
		App app = new App();
		Assert.Contains("RevMob: fullscreen ad shown", app.Log);
		Assert.Contains("Chartboost: interstitial shown", app.Log);
		app.Creative();
		string log = app.Do("tap nav-forward");
		Assert.Contains("RevMob: fullscreen ad shown", log);
		Assert.Contains("Chartboost: interstitial shown", log);
		foreach(string product in new[] {"ads", "all"})
			App.Owned(product, () => {
				App paid = new App();
				paid.Creative();
				paid.Do("tap nav-forward");
				Assert.DoesNotContain("ad shown", paid.Log);
				Assert.DoesNotContain("interstitial shown", paid.Log);
			});
	}

	[Fact]
	public void MusicChoiceHoldsAtTheNextStart()
	{
		App app = new App();
		Assert.True(MusicController.GetInstance().audio.enabled);
		MusicController.GetInstance().PlayMusic(false);
		// The music choice is read back at the next start.
		app.host = new Host();
		Assert.False(MusicController.GetInstance().audio.enabled);
	}

	[Fact]
	public void RatePopupShowsOnceAfterThreeCreations()
	{
		// games_played is set to 3 before the first start.
		App app = new App(false);
		PlayerPrefs.SetInt("games_played", 3);
		PlayerPrefs.Save();
		app.host = new Host();
		// These checks read the popup's state from the sign of its slide speed: -1 at a start
		// after three creations, 1 after ok and again after rate-cancel.
		Assert.Equal(-1, App.Get<RateMenu>().animation["slide"].speed);
		string log = app.Do("tap ok");
		Assert.Contains("market://details?id=" + Levels.PackageId + "&revievId=0", log);
		Assert.Contains("Flurry: event rate", log);
		app.Creative();
		Assert.Equal(1, App.Get<RateMenu>().animation["slide"].speed);
		// The rate button on the save screen brings the popup back.
		app.Do("tap nav-forward", "tap nav-forward", "tap rate");
		Assert.Equal(-1, App.Get<RateMenu>().animation["slide"].speed);
		app.Do("tap rate-cancel");
		Assert.Equal(1, App.Get<RateMenu>().animation["slide"].speed);
	}
}
