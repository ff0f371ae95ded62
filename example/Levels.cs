// What Unity's scenes hold: levels 0 (main menu), 1 (creative mode) and 2 (auto mode), built from the app's own
// components with their fields set as a scene sets them. Menus lie in front (larger z) of the photo and the backdrop.
using System;
using System.Linq;
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Used both as the IAP menu's package id and as the Android app id of the rate menu.
	/// </summary>
	public const string PackageId = "com.samplestudio.dressup";

	/// <summary>
	/// Objects that Base builds for every level and hands back, so each level builder can wire its
	/// own components to them.
	/// </summary>
	class Common
	{
		public NavigationMenu nav;
		public InfoMenu info;
		public IAPMenu iap;
		public RateMenu rate;
		public Collider backdrop;
	}

	/// <summary>
	/// Must run before Engine.Start, because Build calls levels[n] directly; a level number with no
	/// entry throws there. The numbers here must agree with creativeLevel (1) and autoModeLevel (2)
	/// below.
	/// </summary>
	public static void Register()
	{
		Engine.levels[0] = MainMenuLevel;
		Engine.levels[1] = CreativeLevel;
		Engine.levels[2] = AutoLevel;
	}

	/// <summary>
	/// A 1x1 texture that carries only a name; the host's screen command prints that name, so it is
	/// what tells one look from another.
	/// </summary>
	public static Texture2D Icon(string name)
	{
		Texture2D icon = new Texture2D(1, 1);
		icon.name = name;
		return icon;
	}

	// an object on screen at x, y (world units; the screen is 5.6 x 10), z nearer when larger
	public static GameObject Place(string name, float x, float y, float z, float width, float height, bool tappable = true, bool visible = true)
	{
		// The z scale of 0.1 keeps every object a thin slab facing the camera.
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		g.transform.localScale = new Vector3(width, height, 0.1f);
		// The eighth argument is visible; calls that pass a single bool after height set tappable
		// only, so Place(..., false) gives a shown object that cannot be tapped.
		if(visible)
			g.AddComponent<Renderer>().material.mainTexture = Icon(name);
		if(tappable)
			g.AddComponent<Collider>();
		return g;
	}

	/// <summary>
	/// Always tappable; with visible false it is only a hit area, which the screen command lists by
	/// its collider. The default z of 6 puts buttons in front of the menu visuals at z -3 to 5.
	/// </summary>
	public static Collider Button(string name, float x, float y, float width = 0.45f, float height = 0.45f, float z = 6, bool visible = true)
	{
		return Place(name, x, y, z, width, height, true, visible).collider;
	}

	// the always-on buttons of IAPMenu, RateMenu and SaveMenu, in a column of their own on the left
	static Collider Column(string name, int row)
	{
		// Row 0 sits at y 3.8 and each row is 0.5 lower, so row 13 (save-cancel) sits at -2.7. IAP
		// uses rows 0 to 4, rate 5 and 6, save 7 to 13, so the column buttons of different menus
		// never overlap.
		return Button(name, -2.45f, 3.8f - 0.5f * row);
	}

	public static GameObject Prefab(string name, float x, float y, float z, float size)
	{
		// The template gets a Renderer with no texture and a Collider, so what is made from it can
		// be shown and tapped.
		GameObject p = Engine.Prefab(name);
		p.transform.position = new Vector3(x, y, z);
		p.transform.localScale = new Vector3(size, size, 0.1f);
		p.AddComponent<Renderer>();
		p.AddComponent<Collider>();
		return p;
	}

	static T Add<T>(string name) where T : Component
	{
		// Each component gets an object of its own; Categories, CreativeLevel and Frames rely on
		// the object made for one component also holding another (CategoryMenu, ItemsMenu,
		// FrameEditMenu, CameraImagePicker).
		return new GameObject(name).AddComponent<T>();
	}

	static Animation Slide(Component menu)
	{
		Animation a = menu.gameObject.AddComponent<Animation>();
		a.clip = new AnimationClip { name = "slide" };
		return a;
	}

	static Common Base()
	{
		Common c = new Common();
		// At z 10 the camera lies nearer than every object built here, the loading indicator at z
		// 9 included.
		Add<Camera>("camera").transform.position = new Vector3(0, 0, 10);
		// covers the whole screen; its centre lies where nothing else does
		c.backdrop = Place("backdrop", 0, 3.55f, -5, 5.7f, 17.2f).collider;
		Add<InputDispatcher>("input");
		Add<MenuManager>("menus");

		c.nav = Add<NavigationMenu>("navigation");
		// Seven 0.7-wide buttons at x -2.4, -1.6, … 2.4 along y 4.5; the indices below must follow
		// the order of these names.
		Collider[] nav = new[] {"home", "iap", "forward", "moreapps", "back", "reset", "modelchooser"}
			.Select((n, i) => Button("nav-" + n, -2.4f + 0.8f * i, 4.5f, 0.7f, 0.7f)).ToArray();
		c.nav.home = nav[0];
		c.nav.iap = nav[1];
		c.nav.forward = nav[2];
		c.nav.moreapps = nav[3];
		c.nav.back = nav[4];
		c.nav.reset = nav[5];
		c.nav.modelchooser = nav[6];

		c.info = Add<InfoMenu>("info");
		// The info menu sits at z 7.5 to 8, in front of the buttons at z 6, with its cancel button
		// nearest.
		c.info.cancel = Button("info-cancel", 0, -1.5f, 1, 0.5f, 8, false);
		c.info.txt = Place("info-text", 0, 0.5f, 7.8f, 3, 1, false).AddComponent<TextMesh>();
		c.info.bg = Place("info-bg", 0, 0, 7.5f, 4, 3, false).renderer;

		c.iap = Add<IAPMenu>("iap");
		Slide(c.iap);
		c.iap.removeAds = Column("removeAds", 0);
		c.iap.unlockAssets = Column("unlockAssets", 1);
		c.iap.unlockAll = Column("unlockAll", 2);
		c.iap.restore = Column("restore", 3);
		c.iap.cancel = Column("iap-cancel", 4);
		// The IAP menu reaches the navigation and info menus only through these fields, so every
		// level gets the same wiring.
		c.iap.navMenu = c.nav;
		c.iap.infoMenu = c.info;
		c.iap.packageId = PackageId;

		c.rate = Add<RateMenu>("rate");
		Slide(c.rate);
		c.rate.ok = Column("ok", 5);
		c.rate.cancel = Column("rate-cancel", 6);
		c.rate.androidAppId = PackageId;
		c.rate.itunesAppId = "0";

		Add<Revmob>("revmob");
		return c;
	}

	static void MainMenuLevel()
	{
		// Base runs first, because the menu and chooser fields below need its navigation and IAP
		// menus.
		Common c = Base();
		// Not tappable but shown; the main menu and the model chooser share this renderer as their
		// visual.
		Renderer background = Place("background", 0, 0, -4, 5.7f, 10.1f, false).renderer;
		MainMenu menu = Add<MainMenu>("mainmenu");
		ModelChooser chooser = Add<ModelChooser>("modelchooser");
		Add<DummyRootMenu>("root").realRoot = menu;

		// Four invisible hit areas stacked at y 1.5, 0.5, -0.5 and -1.5; the renderers at z -3
		// below give them their look.
		menu.snap = Button("snap", 0, 1.5f, 1.6f, 0.8f, 5, false);
		menu.galery = Button("galery", 0, 0.5f, 1.6f, 0.8f, 5, false);
		menu.automode = Button("automode", 0, -0.5f, 1.6f, 0.8f, 5, false);
		menu.iap = Button("iap", 0, -1.5f, 1.6f, 0.8f, 5, false);
		menu.visual = background;
		menu.buttonsVisual = Place("buttons", 0, 0, -3, 2, 4.2f, false).renderer;
		menu.iapVisual = Place("iapVisual", 0, -1.5f, -3, 2, 1, false).renderer;
		menu.menuBackground = Icon("menu");
		menu.creativeLevel = 1;
		menu.modelChooser = chooser;
		menu.navMenu = c.nav;
		menu.iapMenu = c.iap;

		chooser.visual = background;
		// At z 5.5 the chooser's buttons lie nearer than the main menu's at z 5 where they
		// overlap; model1 (y 0.6 to 1.4) overlaps galery (y 0.1 to 0.9).
		chooser.model1 = Button("model1", 0, 1, 1.6f, 0.8f, 5.5f, false);
		chooser.model2 = Button("model2", 0, 0, 1.6f, 0.8f, 5.5f, false);
		chooser.model3 = Button("model3", 0, -1, 1.6f, 0.8f, 5.5f, false);
		chooser.menuBackground = Icon("chooser");
		chooser.autoModeLevel = 2;
		chooser.navMenu = c.nav;

		Place("loading", 0, 0, 9, 1, 1, false).AddComponent<LoadingIndicator>();
		Add<MusicController>("music");
		// These components share one object.
		GameObject services = new GameObject("services");
		services.AddComponent<PersistantObject>();
		services.AddComponent<FlurryIntegration>();
		services.AddComponent<ChartboostIntegration>();
		services.AddComponent<SocialNetworks>();
	}

	static void CreativeLevel()
	{
		Common c = Base();
		CreativeLoader loader = Add<CreativeLoader>("creative");
		// the photo: a unit quad that CreativeLoader scales to the picture's aspect, on a stage that fits the screen
		GameObject stage = new GameObject("stage");
		// The stage scales by 4.2 in x and y only, leaving z alone.
		stage.transform.localScale = new Vector3(4.2f, 4.2f, 1);
		GameObject photo = Place("photo", 0, 0, 0, 4.2f, 4.2f);
		photo.transform.parent = stage.transform;
		ImportedImageManipulator image = photo.AddComponent<ImportedImageManipulator>();
		image.visual = photo.renderer;

		ColorPalette[] palettes = Palettes();
		// Two categories of width 1; the count of icons must match the two resources given to the
		// creator.
		CategoryMenu categories = Categories<CreativemodeItemCreator>(2, 1);
		CreativemodeItemCreator creator = categories.GetComponent<CreativemodeItemCreator>();
		// A null visual gives these resources no layer of their own over the photo, unlike auto
		// mode.
		creator.resources = new[] {Resource("accessories0", palettes, null), Resource("accessories1", palettes, null)};

		CreativemodeInstantiator instantiator = Add<CreativemodeInstantiator>("items");
		// Delete is null, so this items menu gets no removal item.
		Items(instantiator.GetComponent<ItemsMenu>(), "item", -4.4f, 1, -0.5f, null);
		creator.changer = instantiator;

		AccessoryCollection accessories = Add<AccessoryCollection>("accessories");
		accessories.placeablePrefab = Prefab("accessory", 0, 0, 0, 1);
		accessories.backdrop = c.backdrop;
		accessories.image = image;

		ItemEditor editor = Add<ItemEditor>("edit");
		PaletteAndEditMenu edit = editor.GetComponent<PaletteAndEditMenu>();
		// Seven actions fit exactly with maxVisibleItems 7, at 0.75 each, 5.25 in all.
		edit.menuItem = Prefab("edit", -0.375f, -4.4f, 5, 0.65f);
		edit.itemWidth = 0.75f;
		edit.maxVisibleItems = 7;
		edit.actions = new[] {"mirrorx", "mirrory", "rotateccw", "rotatecw", "zoomin", "zoomout", "delete"}.Select(Icon).ToArray();
		edit.confirmButton = Button("confirm", 2.4f, -1, 0.6f, 0.6f);
		// This strip and the items menu's strip both lie at y -4.4; their names differ
		// (items-dragBackdrop and edit-dragBackdrop), so each keeps its own label.
		edit.dragBackdrop = Strip("edit-dragBackdrop", -4.4f);
		edit.click = edit.gameObject.AddComponent<AudioSource>();
		edit.paletteMenu = Palette();
		editor.accessories = accessories;

		instantiator.accessories = accessories;
		instantiator.editMenu = editor;
		instantiator.iap = c.iap;

		FrameEditMenu frames = Frames();
		loader.modelVisual = photo.renderer;
		loader.navmenu = c.nav;
		loader.categories = categories;
		loader.frames = frames;
		loader.items = accessories;
		// The picker comes from the CreativeLoader's own object; auto mode adds its picker
		// explicitly instead.
		loader.save = Save(c, loader.GetComponent<CameraImagePicker>(), frames.GetComponent<FrameChanger>());
	}

	static void AutoLevel()
	{
		Common c = Base();
		// Shown, not tappable: a 4.2 x 5.6 panel at z 0 that the article layers cover.
		Renderer model = Place("model", 0, 0, 0, 4.2f, 5.6f, false).renderer;
		ModelLoader loader = Add<ModelLoader>("automode");
		CameraImagePicker picker = loader.gameObject.AddComponent<CameraImagePicker>();
		Add<SaveManager>("savemanager");

		ColorPalette[] palettes = Palettes();
		// The order of the enum names sets both the category index and the layer order below.
		string[] articles = Enum.GetNames(typeof(SaveManager.ClothingArticle)).Select(a => a.ToLower()).ToArray();
		CategoryMenu categories = Categories<AutomodeItemInitializer>(articles.Length, 0.65f);
		AutomodeItemInitializer init = categories.GetComponent<AutomodeItemInitializer>();
		// each article its own layer over the model
		init.resources = articles.Select((a, i) => Resource(a + "-items", palettes, Place(a, 0, 0, 0.1f + 0.01f * i, 4.2f, 5.6f, false).renderer)).ToArray();

		ResourceChanger changer = Add<ResourceChanger>("items");
		// Here an icon for removal is given, unlike creative mode.
		Items(changer.GetComponent<ItemsMenu>(), "item", -4.4f, 0.8f, 0.2f, Icon("remove"));
		changer.paletteMenu = Palette().gameObject.AddComponent<PaletteChanger>();
		changer.iap = c.iap;
		init.changer = changer;

		// Buttons at z 6 lie in front of the chooser's own panel at z 5.5.
		InPlaceModelChooser chooser = Place("inplacechooser", 0, 0, 5.5f, 3, 3.5f, false).AddComponent<InPlaceModelChooser>();
		chooser.model1 = Button("model1", 0, 1, 1.6f, 0.8f, 6, false);
		chooser.model2 = Button("model2", 0, 0, 1.6f, 0.8f, 6, false);
		chooser.model3 = Button("model3", 0, -1, 1.6f, 0.8f, 6, false);
		chooser.navMenu = c.nav;

		FrameEditMenu frames = Frames();
		loader.modelResources = new[] {"model0", "model1", "model2"};
		loader.modelVisual = model;
		loader.navMenu = c.nav;
		loader.picker = picker;
		loader.categories = categories;
		loader.frames = frames;
		loader.save = Save(c, picker, frames.GetComponent<FrameChanger>());
		loader.modelChooser = chooser;
	}

	static ColorPalette[] Palettes()
	{
		GameObject g = new GameObject("palettes");
		ColorPalette[] palettes = new ColorPalette[5];
		// Five palettes share one object. With k running 0 to 3, k / 3 gives 0, 0.33, 0.67 and 1,
		// and i / 4 gives 0 to 1 over the palettes, so palette 2's primary colour 1 is (0.33, 0.5,
		// 0.67).
		for(int i = 0; i < palettes.Length; i++) {
			palettes[i] = g.AddComponent<ColorPalette>();
			palettes[i].primary = Enumerable.Range(0, 4).Select(k => new Color(k / 3f, i / 4f, 1 - k / 3f)).ToArray();
			palettes[i].secondary = Enumerable.Range(0, 4).Select(k => new Color(1 - k / 3f, k / 3f, i / 4f)).ToArray();
			palettes[i].detail = Enumerable.Range(0, 4).Select(k => new Color(i / 4f, 1, k / 3f)).ToArray();
			// For i from 0 to 4 this gives 0, 1, 2, 3 and 0, always an index into the four colours
			// of each array.
			palettes[i].def = i % 4;
		}
		return palettes;
	}

	static ResourceManager Resource(string name, ColorPalette[] palettes, Renderer visual)
	{
		ResourceManager r = Add<ResourceManager>(name);
		// Five items, item0 to item4, with icons named after the resource plus the index, e.g.
		// accessories00 to accessories04.
		r.resourceNames = Enumerable.Range(0, 5).Select(i => "item" + i).ToArray();
		r.palettes = palettes;
		r.icons = Enumerable.Range(0, 5).Select(i => Icon(name + i)).ToArray();
		r.visual = visual;
		r.blank = Icon("none");
		// A layer starts out showing the blank texture until an item is chosen.
		if(visual != null)
			visual.material.mainTexture = r.blank;
		return r;
	}

	static CategoryMenu Categories<T>(int count, float width) where T : Component
	{
		CategoryMenu m = Add<T>("categories").GetComponent<CategoryMenu>();
		// The prefab sits at x -width / 2 with a size of 85 % of the item width; e.g. width 0.65
		// gives x -0.325 and size 0.5525.
		m.menuItem = Prefab("category", -width / 2, -3.35f, 5, width * 0.85f);
		m.icons = Enumerable.Range(0, count).Select(i => (Texture)Icon("category" + i)).ToArray();
		m.itemWidth = width;
		m.click = m.gameObject.AddComponent<AudioSource>();
		return m;
	}

	static Collider Strip(string name, float y)
	{
		// A full-width (5.7) invisible hit strip, 0.9 high, at z 4.5, so it lies behind the menu
		// items at z 5 on the same row.
		return Place(name, 0, y, 4.5f, 5.7f, 0.9f, true, false).collider;
	}

	static void Items(ItemsMenu m, string prefab, float y, float width, float firstX, Texture delete)
	{
		m.menuItem = Prefab(prefab, firstX, y, 5, width * 0.85f);
		m.itemWidth = width;
		// At most five items show at a time; itemWidth sets their spacing.
		m.maxVisibleItems = 5;
		m.click = m.gameObject.AddComponent<AudioSource>();
		m.dragBackdrop = Strip(m.name + "-dragBackdrop", y);
		m.delete = delete;
	}

	static FloatingPalettemenu Palette()
	{
		FloatingPalettemenu m = Add<FloatingPalettemenu>("palette");
		// The menu sits at x 2.4. Its background spans y -0.2 to 2.4 at z 5.2, and the dismiss
		// button at y 2.7 sits just above it.
		m.transform.position = new Vector3(2.4f, 2, 5.5f);
		m.menuItem = Prefab("color", 0, 0, 0, 0.5f);
		m.bg = Place("palette-bg", 2.4f, 1.1f, 5.2f, 0.7f, 2.6f, false).renderer;
		m.itemWidth = 0.6f;
		m.click = m.gameObject.AddComponent<AudioSource>();
		m.dismiss = Button("dismiss", 2.4f, 2.7f);
		return m;
	}

	// the frame menu, its frame items, and the frame: a child of the object that drags and pinches it
	static FrameEditMenu Frames()
	{
		ItemsMenu frameItems = Add<ItemsMenu>("frameitems");
		Items(frameItems, "frame", -3.35f, 1, 0, Icon("noframe"));
		FrameResourceLoader loader = Add<FrameResourceLoader>("frameresources");
		loader.resourceNames = new[] {"frame0", "frame1", "frame2"};
		loader.resourceNames5 = new[] {"frame0-tall", "frame1-tall", "frame2-tall"};
		loader.icons = loader.resourceNames.Select(n => Icon(n + "-icon")).ToArray();
		loader.blank = Icon("blank");

		// An invisible, tappable 4.2 x 5.6 area at z 2, in front of the photo and the article
		// layers.
		GameObject manipulator = Place("frameManipulator", 0, 0, 2, 4.2f, 5.6f, true, false);
		Renderer frame = Place("frame", 0, 0, 2.1f, 4.2f, 5.6f, false).renderer;
		frame.transform.parent = manipulator.transform;
		// The frame stays disabled, with the blank texture, until a frame is chosen.
		frame.material.mainTexture = loader.blank;
		frame.enabled = false;

		FrameChanger changer = Add<FrameChanger>("frames");
		changer.frame = frame;
		changer.frames = loader;
		FrameEditMenu m = changer.GetComponent<FrameEditMenu>();
		// Six actions with maxVisibleItems 6, so all of them show at once.
		m.menuItem = Prefab("frameaction", -0.4f, -4.4f, 5, 0.7f);
		m.itemWidth = 0.8f;
		m.maxVisibleItems = 6;
		m.click = m.gameObject.AddComponent<AudioSource>();
		m.dragBackdrop = Strip("frames-dragBackdrop", -4.4f);
		m.actions = new[] {"flip", "mirror", "zoomin", "zoomout", "rotateccw", "rotatecw"}.Select(Icon).ToArray();
		m.frameManipulator = manipulator.collider;
		m.frameItems = frameItems;
		return m;
	}

	static SaveMenu Save(Common c, CameraImagePicker picker, FrameChanger frameChanger)
	{
		SaveMenu save = Add<SaveMenu>("save");
		Slide(save);
		save.galery = Column("galery", 7);
		save.facebook = Column("facebook", 8);
		save.twitter = Column("twitter", 9);
		save.email = Column("email", 10);
		save.rate = Column("rate", 11);
		save.direct = Column("direct", 12);
		save.cancel = Column("save-cancel", 13);
		// Left at the defaults of Place, so it is both shown and tappable; at z 7 it lies in front
		// of the buttons.
		save.savingIndicator = Place("savingIndicator", 0, 0, 7, 1, 1).renderer;
		save.rateMenu = c.rate;
		save.info = c.info;
		save.cameraImagePicker = picker;
		save.frameChanger = frameChanger;
		return save;
	}
}
