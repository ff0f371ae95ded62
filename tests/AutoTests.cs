/*
 * Auto mode is driven through taps, and its state is read from the per-article ResourceManagers of
 * AutomodeItemInitializer. Article indexes those resources by the enum's int value, Layer reads
 * the texture shown on that article's layer, and NothingWorn requires "none" on every layer. The
 * shown pairs fit item(Clone)#K wearing asset K-1 and #0 clearing the layer: #3 gives item2 and #0
 * gives none. The autosave string holds one "asset,palette" pair per article, separated by
 * semicolons, with -1 for nothing.
 */
using UnityEngine;
using Xunit;

public class AutoTests
{
	static ResourceManager Article(SaveManager.ClothingArticle article)
	{
		// Indexing by (int)article relies on the resources being in the enum's order.
		return App.Get<AutomodeItemInitializer>().resources[(int)article];
	}

	static string Layer(SaveManager.ClothingArticle article)
	{
		return Article(article).visual.material.mainTexture.name;
	}

	static void NothingWorn()
	{
		foreach(ResourceManager r in App.Get<AutomodeItemInitializer>().resources)
			Assert.Equal("none", r.visual.material.mainTexture.name);
	}

	[Fact]
	public void DressUpPutsItemsOnTheirLayerRecoloursRemovesAndLocks()
	{
		App app = new App();
		app.Auto();
		app.Do("tap category(Clone)#1");
		Assert.True(App.Tappable("item(Clone)#5"));
		app.Do("tap item(Clone)#3");
		Assert.Equal("item2", Layer(SaveManager.ClothingArticle.HAIR));
		Material hair = Article(SaveManager.ClothingArticle.HAIR).visual.material;
		// A freshly worn item takes palette 2's primary default; tapping color #3 then sets
		// primary[3].
		Assert.Equal(Article(SaveManager.ClothingArticle.HAIR).GetPalette(2).GetPrimaryDefault(), hair.GetColor("_Color"));
		Assert.True(App.Tappable("color(Clone)#3"));
		app.Do("tap color(Clone)#3");
		Assert.Equal(Article(SaveManager.ClothingArticle.HAIR).GetPalette(2).primary[3], hair.GetColor("_Color"));
		app.Do("tap category(Clone)#1", "tap item(Clone)#0");
		Assert.Equal("none", Layer(SaveManager.ClothingArticle.HAIR));
		// Item #5 in this category is locked: tapping it opens the store URL instead of wearing
		// it.
		Assert.Contains("open URL: market://details", app.Do("tap item(Clone)#5"));
	}

	[Fact]
	public void ResetClearsEveryArticle()
	{
		App app = new App();
		app.Auto();
		app.Do("tap category(Clone)#0", "tap item(Clone)#1", "tap category(Clone)#7", "tap item(Clone)#2", "tap nav-reset");
		NothingWorn();
	}

	[Fact]
	public void ChangeModelSwapsTheModelInPlace()
	{
		App app = new App();
		app.Auto(1);
		app.Do("tap nav-modelchooser");
		Assert.True(App.Find("inplacechooser").renderer.enabled);
		app.Do("tap model3");
		// The labels and textures are off by one: tapping model3 shows texture model2. model3 is
		// not tappable afterwards, so the chooser has closed.
		Assert.Equal("model2", App.Texture("model"));
		Assert.False(App.Tappable("model3"));
	}

	[Fact]
	public void ContinueRestoresArticlesColoursAndModelAsLeft()
	{
		App app = new App();
		app.Auto(1);
		app.Do("tap category(Clone)#0", "tap item(Clone)#2", "tap color(Clone)#3", "tap category(Clone)#3", "tap item(Clone)#4");
		// The model becomes model2 (texture model1), and item #1 followed by #0 puts a necklace on
		// and takes it off again.
		app.Do("tap nav-modelchooser", "tap model2", "tap category(Clone)#5", "tap item(Clone)#1", "tap item(Clone)#0");
		for(int i = 0; i < 2; i++) {
			// The loop goes home and continues twice, so the restored state must survive a second
			// save and load.
			app.Do("tap nav-home", "wait 1", "tap nav-forward", "wait 1");
			Assert.Equal("item1", Layer(SaveManager.ClothingArticle.DRESS));
			Assert.Equal(Article(SaveManager.ClothingArticle.DRESS).GetPalette(1).primary[3], Article(SaveManager.ClothingArticle.DRESS).visual.material.GetColor("_Color"));
			Assert.Equal("item3", Layer(SaveManager.ClothingArticle.JEWELS));
			Assert.Equal("none", Layer(SaveManager.ClothingArticle.NECKLACE));
			Assert.Equal("model1", App.Texture("model"));
		}
		app.Do("tap nav-reset", "tap nav-home", "wait 1", "tap nav-forward", "wait 1");
		NothingWorn();
	}

	[Fact]
	public void SaveManagerWritesTheAutosaveAndReadsItBackOnce()
	{
		App app = new App();
		app.Auto();
		SaveManager save = SaveManager.GetInstance();
		save.SetArticle(SaveManager.ClothingArticle.HAIR);
		save.SetAsset(3);
		save.SetPalette(2);
		save.Save();
		// HAIR is the second pair, "3,2" from SetAsset(3) and SetPalette(2).
		Assert.StartsWith("-1,-1;3,2;-1,-1", PlayerPrefs.GetString("autosave"));
		// A new Host is a new start in the same data folder; continuing loads the autosave and
		// then removes the key.
		app.host = new Host();
		app.Do("tap nav-forward", "wait 1");
		save = SaveManager.GetInstance();
		Assert.Equal(new[] {3, 2}, new[] {save.GetAssets()[1], save.GetPalettes()[1]});
		Assert.False(PlayerPrefs.HasKey("autosave"));
		save.Reset();
		Assert.Equal(-1, save.GetAssets()[1]);
	}
}
