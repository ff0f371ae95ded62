/*
 * Creative mode is opened by picking a photo and is then checked through taps and touch commands:
 * photo orientation, placing free and locked accessories, selecting, dragging and pinching, and
 * the edit menu's turn, scale, recolour and delete buttons. Accessory finds the placed item by its
 * plain label, which only matches while a single tappable accessory exists.
 */
using UnityEngine;
using Xunit;

public class CreativeTests
{
	static GameObject Accessory { get { return App.Find("accessory(Clone)"); } }

	[Fact]
	public void PhotoIsTheBackgroundAndAPortraitOneIsTurned()
	{
		App app = new App();
		// A 40x30 landscape photo keeps its rotation; the 30x40 portrait one below is turned.
		app.Creative(40, 30);
		Renderer photo = App.Get<CreativeLoader>().modelVisual;
		Assert.Equal(40, photo.material.mainTexture.width);
		Assert.Equal(Quaternion.identity, photo.transform.localRotation);
		app = new App();
		app.Creative(30, 40);
		Assert.NotEqual(Quaternion.identity, App.Get<CreativeLoader>().modelVisual.transform.localRotation);
	}

	[Fact]
	public void AnUnlockedAccessoryIsPlacedWithItsDefaultColoursAndALockedOneOpensTheStore()
	{
		App app = new App();
		app.Creative();
		app.Do("tap category(Clone)#1");
		Assert.True(App.Tappable("item(Clone)#4"));
		app.Do("tap item(Clone)#2");
		ColorPalette palette = App.Get<CreativemodeItemCreator>().resources[1].GetPalette(2);
		Assert.Equal("item2", App.Texture("accessory(Clone)"));
		// A placed accessory's secondary colour (_Color2) starts at the palette's secondary
		// default.
		Assert.Equal(palette.GetSecondaryDefault(), Accessory.renderer.material.GetColor("_Color2"));
		// edit(Clone)#6 being tappable shows that the edit menu opened after placing.
		Assert.True(App.Tappable("edit(Clone)#6"));
		app.Do("tap category(Clone)#1");
		Assert.Contains("open URL: market://details", app.Do("tap item(Clone)#4"));
		// Single requires exactly one live ImportedImageManipulator, so the locked tap added none.
		Assert.Single(Engine.Live<ImportedImageManipulator>());
		App.Owned("assets", () => {
			Assert.DoesNotContain("open URL", app.Do("tap category(Clone)#0", "tap item(Clone)#4"));
			// With "assets" owned, item #4 is placed and, being the second accessory, gets the
			// label accessory(Clone)#1.
			Assert.Equal("item4", App.Texture("accessory(Clone)#1"));
		});
	}

	[Fact]
	public void TouchesSelectDragAndPinchAndTheBackdropDeselects()
	{
		App app = new App();
		app.Creative();
		app.Do("tap category(Clone)#0", "tap item(Clone)#0");
		Assert.Equal(0, App.Find("photo").renderer.material.GetFloat("_selected"));
		// The offset puts the finger 200 pixels above the photo's collider centre, so the touch
		// lands on the photo rather than on the accessory.
		app.Do("down 0 photo 0 200", "up 0");
		Assert.Equal(1, App.Find("photo").renderer.material.GetFloat("_selected"));
		Assert.Equal(0, Accessory.renderer.material.GetFloat("_selected"));
		app.Do("tap accessory(Clone)");
		Assert.Equal(0, App.Find("photo").renderer.material.GetFloat("_selected"));
		Assert.Equal(1, Accessory.renderer.material.GetFloat("_selected"));
		Vector3 start = Accessory.transform.position;
		app.Do("down 0 accessory(Clone)", "move 0 32 0", "up 0");
		// A 32-pixel drag moves the accessory 0.25 world units, which is 128 pixels per unit under
		// this camera.
		Assert.Equal(start.x + 0.25f, Accessory.transform.position.x, 3);
		float width = Accessory.transform.localScale.x;
		// The fingers start 20 pixels apart (-10 and +10); moving finger 1 by 20 makes the gap 40,
		// and the width doubles with the 20-to-40 ratio.
		app.Do("down 0 accessory(Clone) -10 0", "down 1 accessory(Clone) 10 0", "move 1 20 0", "up 1", "up 0");
		Assert.Equal(width * 2, Accessory.transform.localScale.x, 3);
		app.Do("tap backdrop");
		Assert.Equal(0, Accessory.renderer.material.GetFloat("_selected"));
		// Tapping the backdrop deselects, closes the edit menu and brings back the categories.
		Assert.False(App.Tappable("edit(Clone)#0"));
		Assert.True(App.Tappable("category(Clone)#0"));
	}

	[Fact]
	public void EditMenuTurnsScalesRecoloursAndDeletes()
	{
		App app = new App();
		app.Creative();
		app.Do("tap category(Clone)#0", "tap item(Clone)#1");
		Transform t = Accessory.transform;
		app.Do("tap edit(Clone)#0");
		// edit #0 flips the accessory horizontally and #1 vertically; #2 and #3 twice then leave
		// it at a slant, so right gains a y part.
		Assert.Equal(-1, (t.rotation * Vector3.right).x, 3);
		app.Do("tap edit(Clone)#1");
		Assert.Equal(-1, (t.rotation * Vector3.up).y, 3);
		app.Do("tap edit(Clone)#2", "tap edit(Clone)#3", "tap edit(Clone)#3");
		Assert.NotEqual(0, (t.rotation * Vector3.right).y, 3);
		float width = t.localScale.x;
		app.Do("tap edit(Clone)#4");
		// edit #4 scales up 5%, and edit #5 brings the width back within three decimals.
		Assert.Equal(width * 1.05f, t.localScale.x, 3);
		app.Do("tap edit(Clone)#5");
		Assert.Equal(width, t.localScale.x, 3);
		app.Do("tap color(Clone)#3");
		// In edit mode a colour tap sets the detail colour, _Color3.
		Assert.Equal(App.Get<CreativemodeItemCreator>().resources[0].GetPalette(1).detail[3], Accessory.renderer.material.GetColor("_Color3"));
		app.Do("tap confirm");
		Assert.False(App.Tappable("confirm"));
		// Both confirm and dismiss close the edit menu; dismiss brings back the category menu.
		app.Do("tap accessory(Clone)", "tap dismiss");
		Assert.False(App.Tappable("dismiss"));
		Assert.True(App.Tappable("category(Clone)#1"));
		app.Do("tap accessory(Clone)", "tap edit(Clone)#6");
		// edit #6 removes the accessory, and the category menu returns.
		Assert.DoesNotContain(Engine.objects, g => g.name == "accessory(Clone)");
		Assert.True(App.Tappable("category(Clone)#1"));
	}
}
