/*
 * The save screen reached from creative mode is checked through taps: the frame menu's choices,
 * turns, zoom and gestures, the 3:4 screenshot, the gallery picture, Facebook and Twitter posts,
 * mail and the way home. The results are read from files the stub device writes under the test's
 * data folder. Framing opens the frame menu with frame #1 chosen, and Frame finds the untappable
 * "frame" object by name.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SaveTests
{
	static Renderer Frame { get { return App.Find("frame").renderer; } }

	static App Framing()
	{
		App app = new App();
		app.Creative();
		app.Do("tap nav-forward", "tap frame(Clone)#1");
		return app;
	}

	[Fact]
	public void FrameMenuPicksTurnsZoomsDragsAndPinchesTheFrame()
	{
		App app = Framing();
		Assert.True(Frame.enabled);
		Assert.Equal("frame0-tall", Frame.material.mainTexture.name);
		// Choosing another frame logs its cleanup.
		Assert.Contains("cleaning up frames", app.Do("tap frame(Clone)#2"));
		Transform frame = Frame.transform;
		app.Do("tap frameaction(Clone)#0");
		// frameaction #0 flips the frame, #1 and #4 leave it at a slant, and #2 zooms by 5%.
		Assert.Equal(-1, frame.right.x, 3);
		app.Do("tap frameaction(Clone)#1", "tap frameaction(Clone)#4");
		Assert.NotEqual(0, frame.right.y, 3);
		float width = frame.localScale.x;
		app.Do("tap frameaction(Clone)#2");
		Assert.Equal(width * 1.05f, frame.localScale.x, 3);
		app.Do("down 0 frameManipulator", "move 0 64 0", "up 0");
		// A 64-pixel drag leaves the frame's parent at x 0.5.
		Assert.Equal(0.5f, frame.parent.position.x, 3);
		// The fingers start 50 pixels apart; finger 1 moves 50 more, making the gap 100, so the
		// parent's y scale goes to twice 5.6.
		app.Do("down 0 frameManipulator", "down 1 frameManipulator 50 0", "move 1 50 0", "up 1", "up 0");
		Assert.Equal(2, frame.parent.localScale.y / 5.6f, 3);
		app.Do("tap frame(Clone)#0");
		Assert.Equal("blank", Frame.material.mainTexture.name);
		app.Do("tap nav-back");
		Assert.False(Frame.enabled);
		Assert.True(App.Tappable("category(Clone)#0"));
	}

	[Fact]
	public void ASavedPictureIsTakenAtThreeToFourAndTheFrameIsPutBack()
	{
		App app = Framing();
		Vector3 scale = Frame.transform.localScale;
		FrameChanger changer = App.Get<FrameChanger>();
		changer.ResetFrameAspect();
		// ResetFrameAspect gives the frame a 3:4 shape and texture frame0;
		// ReturnToDefaultFrameApsect puts back the scale and the tall texture.
		Assert.Equal(0.75f, Frame.bounds.size.x / Frame.bounds.size.y, 3);
		Assert.Equal("frame0", Frame.material.mainTexture.name);
		changer.ReturnToDefaultFrameApsect();
		Assert.Equal(scale, Frame.transform.localScale);
		Assert.Equal("frame0-tall", Frame.material.mainTexture.name);
		Match shot = Regex.Match(app.Do("tap nav-forward", "tap galery"), @"screenshot of (\d+)x(\d+) pixels");
		// The logged screenshot size must be 3:4 within two decimals, and the tall frame is back
		// afterwards.
		Assert.Equal(0.75, double.Parse(shot.Groups[1].Value) / double.Parse(shot.Groups[2].Value), 2);
		Assert.Equal("frame0-tall", Frame.material.mainTexture.name);
	}

	[Fact]
	public void GallerySavesA1536x2048PngAndCountsACreation()
	{
		App app = new App();
		app.Creative();
		app.Do("tap nav-forward", "tap nav-forward", "tap galery");
		// The gallery holds a single picture, 1536x2048 (3:4), and saving it counts one creation
		// in games_played.
		Assert.Equal(new[] {1536, 2048}, App.PngSize(Directory.GetFiles(Path.Combine(app.data, "gallery"))[0]));
		Assert.Equal(1, PlayerPrefs.GetInt("games_played"));
	}

	[Fact]
	public void FacebookAndTwitterPostTheMessageAndAFailedPostShowsItsError()
	{
		App app = new App();
		app.Creative();
		app.Do("tap nav-forward", "tap nav-forward", "tap facebook", "tap nav-forward", "tap twitter");
		foreach(string network in new[] {"facebook", "twitter"}) {
			string post = Path.Combine(app.data, "outbox", network + "-0");
			// Each network's first post is network-0, a 768x1024 image beside the message.
			Assert.Equal(new[] {768, 1024}, App.PngSize(post + ".png"));
			Assert.StartsWith("My latest creation by Sample Studio http://play.google.com", File.ReadAllText(post + ".txt"));
		}
		// a failed Twitter login does not fail the next post
		TwitterManager.loginFailedEvent("denied");
		app.Do("tap nav-forward", "tap twitter");
		Assert.True(File.Exists(Path.Combine(app.data, "outbox", "twitter-1.png")));
		Directory.Delete(Path.Combine(app.data, "outbox"), true);
		// A plain file now stands where the outbox folder goes, so Device.Outbox fails;
		// Facebook.Post turns the exception into its message, which the info menu shows.
		File.WriteAllText(Path.Combine(app.data, "outbox"), "");
		app.Do("tap nav-forward", "tap facebook");
		Assert.True(App.Get<InfoMenu>().bg.enabled);
		// Line breaks are dropped from the shown text before the path is searched for.
		Assert.Contains(Path.Combine(app.data, "outbox"), App.Get<InfoMenu>().txt.text.Replace("\n", ""));
	}

	[Fact]
	public void EmailHandsTheComposerThePictureAndDirectWritesToContact()
	{
		App app = new App();
		app.Creative();
		app.Do("tap nav-forward", "tap nav-forward");
		// nav-home is not tappable on the save menu; sending or cancelling brings it back.
		Assert.False(App.Tappable("nav-home"));
		app.Do("tap email");
		Assert.True(App.Tappable("nav-home"));
		string mail = File.ReadAllText(Path.Combine(app.data, "outbox", "mail-0.txt"));
		Assert.Contains("Subject: My Latest Creation", mail);
		Assert.Contains("details?id=" + Levels.PackageId, mail);
		Assert.Equal(new[] {1536, 2048}, App.PngSize(Path.Combine(app.data, "outbox", "mail-0.png")));
		app.Do("tap nav-forward", "tap direct");
		// Direct mail goes to the SaveMenu's contactEmail with no attachment.
		Assert.StartsWith("To: " + App.Get<SaveMenu>().contactEmail, File.ReadAllText(Path.Combine(app.data, "outbox", "mail-1.txt")));
		app.Do("tap nav-forward", "tap save-cancel");
		Assert.True(App.Tappable("nav-home"));
		// Cancel composes nothing, so mail-2 is never written.
		Assert.False(File.Exists(Path.Combine(app.data, "outbox", "mail-2.txt")));
	}

	[Fact]
	public void HomeReturnsToTheMainMenu()
	{
		App app = new App();
		app.Creative();
		app.Do("tap nav-home");
		// Home switches to level 0 at once; the menu answers taps after a second.
		Assert.Equal(0, Application.loadedLevel);
		app.Do("wait 1");
		Assert.True(App.Tappable("snap"));
		app.Auto();
		app.Do("tap category(Clone)#2", "tap item(Clone)#1", "tap nav-home");
		Assert.Equal(0, Application.loadedLevel);
		// Going home from auto mode saves first: category #2, item #1 is stored as asset 0 with
		// palette 0 for the third article.
		Assert.StartsWith("-1,-1;-1,-1;0,0", PlayerPrefs.GetString("autosave"));
	}
}
