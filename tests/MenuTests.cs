/*
 * MenuManager is checked with a Menu stub that records Show and counts ProcessInput calls, taps on
 * the backdrop sending touches through the stack. A PaletteMenu is also built by hand and has its
 * colour taps and confirm button checked.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	class Menu : IMenu
	{
		public bool shown;
		public int touches;
		public void Show(bool state) { shown = state; }
		public void ProcessInput(InputEvent e) { touches++; }
	}

	[Fact]
	public void MenuStackShowsAndGivesTouchesToTheMenusOnIt()
	{
		App app = new App();
		MenuManager menus = MenuManager.GetInstance();
		Menu a = new Menu(), b = new Menu(), c = new Menu();
		menus.ShowMenu(a);
		Assert.True(a.shown);
		Assert.False(App.Tappable("snap"));
		// With true, a stays shown under b and both get touches; without it, as below, a is hidden
		// and gets none.
		menus.ShowMenu(b, true);
		app.Do("tap backdrop");
		Assert.True(a.shown && a.touches > 0 && b.touches > 0);
		menus.GoToRoot();
		Assert.False(a.shown || b.shown);
		Assert.True(App.Tappable("snap"));
		menus.ShowMenu(a);
		menus.ShowMenu(b);
		a.touches = b.touches = 0;
		app.Do("tap backdrop");
		Assert.False(a.shown);
		Assert.Equal(0, a.touches);
		Assert.True(b.touches > 0);
		menus.GoBack();
		app.Do("tap backdrop");
		Assert.True(a.shown && a.touches > 0);
		Assert.False(b.shown);
		// ChangeRoot makes c the root in place of the main menu, whose snap button leaves.
		menus.ChangeRoot(c);
		Assert.False(App.Tappable("snap"));
		b.touches = 0;
		app.Do("tap backdrop");
		Assert.True(c.shown && c.touches > 0);
		Assert.Equal(0, b.touches);
		// back to the root from a menu shown over it: the root still gets each touch once
		int once = c.touches;
		menus.ShowMenu(a);
		menus.GoBack();
		app.Do("tap backdrop");
		// If the first tap gave c two calls, the second must bring it to four: after ShowMenu and
		// GoBack the root is not counted twice.
		Assert.Equal(2 * once, c.touches);
	}

	[Fact]
	public void PaletteMenuReportsTheTappedColourAndConfirmReturnsToTheRoot()
	{
		App app = new App();
		PaletteMenu menu = new GameObject("palettemenu").AddComponent<PaletteMenu>();
		menu.menuItem = Levels.Prefab("color", -0.3f, 3, 6, 0.5f);
		menu.itemWidth = 0.6f;
		menu.maxVisibleItems = 4;
		menu.confirmButton = Levels.Button("palette-confirm", 2, 3);
		menu.click = menu.gameObject.AddComponent<AudioSource>();
		ColorPalette palette = menu.gameObject.AddComponent<ColorPalette>();
		// All three colour lists share one array, so color #2 shows primary[2], pure blue,
		// whichever list is used.
		palette.primary = palette.secondary = palette.detail = new[] {new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1)};
		app.Do("wait 0.1");
		menu.Colors = palette;
		MenuManager.GetInstance().ShowMenu(menu);
		int picked = -1;
		menu.itemClicked += (i) => picked = i;
		app.Do("tap color(Clone)#2");
		// itemClicked reports the tapped item's index.
		Assert.Equal(2, picked);
		Assert.Equal(palette.primary[2], Host.Find("color(Clone)#2").renderer.material.GetColor("_Color"));
		// Confirm hides the colour items and returns to the main menu root.
		app.Do("tap palette-confirm");
		Assert.False(App.Tappable("color(Clone)#0"));
		Assert.True(App.Tappable("snap"));
	}
}
