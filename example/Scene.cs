/*
 * Builds a complete game scene in plain code, with every object the game's scripts reference
 * created and wired together. The constructor first creates the singleton managers. Each type's
 * first component is recorded in a shared table so that later references reuse it. The constructor
 * then builds the shared menus and sets the named child objects by hand. Finally, a reflection
 * pass walks every created object and fills each still-empty public reference, either with a
 * shared object or a newly made child, and nests to a bounded depth. After that pass, a few
 * objects are hidden and the buttons and effects that scripts expect are attached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds in code what the game's scene holds: every object the scripts point at, wired as the scene would wire it.
public class Scene
{
	public StatsManager stats;
	public MenuManager menuManager;
	public GameManager gameManager;
	public burstlyManager burstly;
	public TickerManager tickerManager;
	public FacebookLeaderboards leaderboards;
	public PixelWallMenu pixelWall;
	public WallpaperMenu wallpaperMenu;
	public Transform collectibles;
	public tk2dCamera cam;

	// One object of each of these types is shared by every field that points at that type.
	readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component> ();
	/// <summary>
	/// Every GameObject that child creates is recorded here, so the final fill pass reaches all of
	/// them.
	/// </summary>
	readonly List<GameObject> built = new List<GameObject> ();

	public static Scene Build (string serverAddress)
	{
		// The save data is reloaded before anything is built, so any read made during construction
		// sees the file's current contents.
		EngineLoop.Reset ();
		DataSaver.load ();
		return new Scene (serverAddress);
	}

	Scene (string serverAddress)
	{
		cam = add<tk2dCamera> (null, "camera");
		stats = add<StatsManager> (null, "stats");
		stats.gameObject.AddComponent<AudioSource> ();
		stats.serverAddress = serverAddress;
		menuManager = add<MenuManager> (null, "menus");
		gameManager = add<GameManager> (null, "game");
		burstly = add<burstlyManager> (null, "ads");
		tickerManager = add<TickerManager> (null, "ticker");
		leaderboards = add<FacebookLeaderboards> (null, "leaderboards");
		pixelWall = add<PixelWallMenu> (menuManager.transform, "pixelWallMenu");
		// Depth -1 skips the shared lookup in make, so each entry gets a new object, which make
		// then fills at depth zero. An earlier entry whose field points at a later type gets a
		// private copy, because that type is not registered yet.
		foreach (Type t in new Type[] { typeof(TrophyManager), typeof(HatsHolder), typeof(GridObjectGenerator), typeof(Dialog), typeof(PromoBox), typeof(AudioPlayer), typeof(WallPaperGenerator), typeof(OptionsMenu), typeof(BuyCoinMenu), typeof(megatokenMenu), typeof(ShopMain), typeof(MainMenuUpdater), typeof(ShapeCreator), typeof(PixelWallSelect) }) {
			shared [t] = (Component)make (t, null, t.Name, -1);
		}
		// AudioPlayer plays through the AudioSource on its own object.
		shared [typeof(AudioPlayer)].gameObject.AddComponent<AudioSource> ();
		// These fields are set before the fill pass, and fill skips non-null fields, so the pass
		// keeps these links.
		stats.leaderbordsBG = leaderboards.gameObject;
		menuManager.pixelWallMenu = pixelWall.gameObject;
		menuManager.optionsMenu = shared [typeof(OptionsMenu)].gameObject;
		menuManager.coinShopMenu = shared [typeof(BuyCoinMenu)].gameObject;
		menuManager.megatokenMenu = shared [typeof(megatokenMenu)].gameObject;
		menuManager.shopMainMenu = shared [typeof(ShopMain)].gameObject;
		menuManager.mainMenu = shared [typeof(MainMenuUpdater)].gameObject;
		menuManager.shapeCreator = shared [typeof(ShapeCreator)].gameObject;
		menuManager.pixelWallsMenu = shared [typeof(PixelWallSelect)].gameObject;

		// Filler.Update scales a tk2dSlicedSprite that must sit on its own object.
		add<Filler> (null, "wallBar").gameObject.AddComponent<tk2dSlicedSprite> ();
		stats.missionHolder = child (null, "missionHolder");
		Transform hint = child (stats.missionHolder, "tutorialMissionHint");
		add<tk2dTextMesh> (hint, "progres");
		add<tk2dTextMesh> (hint, "hint text");
		stats.distanceCoinText = add<tk2dTextMesh> (null, "distanceCoinText");
		add<blickShower> (stats.distanceCoinText.transform, "doubleIco").gameObject.AddComponent<tk2dSprite> ();
		burstly.tr = add<TransformXMove> (null, "coinLabel");
		add<TransformYMove> (burstly.tr.transform, "collectCoinButton");
		// gamecenterText is the text mesh that sits on a TransformXMove object, not the mover
		// itself.
		stats.gamecenterText = add<TransformXMove> (null, "gamecenterText").gameObject.AddComponent<tk2dTextMesh> ();

		// The wallpaper menu stands under the camera, its template tile in the scroller.
		MenuScroller scroller = add<MenuScroller> (cam.transform, "wallpaperScroller");
		wallpaperMenu = add<WallpaperMenu> (cam.transform, "wallpaperMenu");
		wallpaperMenu.holder = scroller;
		WallpaperButton tile = add<WallpaperButton> (scroller.transform, "tile");
		wallpaperMenu.button = tile;
		tile.holder = scroller;
		tk2dButton tap = tile.gameObject.AddComponent<tk2dButton> ();
		// The tile's button sends the message "Click" to the tile's own object.
		tap.targetObject = tile.gameObject;
		tap.messageName = "Click";
		collectibles = child (null, "collectibles");
		tile.holderInCollectibleMenu = collectibles;
		tile.gem = add<tk2dSprite> (tile.transform, "gem").transform;
		// This builds one collectible per colour set, so collectible i takes the colours of
		// ColorManager.sets[i].
		for (int i = 0; i < ColorManager.sets.Length; i++) {
			CollectibleItem item = add<CollectibleItem> (collectibles, "collectible" + i);
			item.colorId = i;
			item.gem = add<tk2dSprite> (item.transform, "gem").gameObject;
			// Gem k is nested under the first gem and alternates colours: if GEMLIMIT[i] is 3,
			// gem1 takes oddColor and gem2 takes evenColor.
			for (int k = 1; k < CollectibleItem.GEMLIMIT [i]; k++) {
				add<tk2dSprite> (item.gem.transform, "gem" + k).color = k % 2 == 0 ? ColorManager.sets [i].evenColor : ColorManager.sets [i].oddColor;
			}
		}

		// fill creates children through make and child, which adds to built, so the loop walks a
		// snapshot. Objects created during the loop are filled inside make instead.
		foreach (GameObject g in built.ToArray ()) {
			foreach (Component c in g.GetComponents<Component> ()) {
				// Depth 0 lets make hand out shared objects to these fields.
				fill (c, 0);
			}
		}
		// What the scene keeps hidden until it is called for.
		foreach (GameObject g in new GameObject[] { stats.dialog.gameObject, stats.promoBox.gameObject, stats.gamecenterText.gameObject, leaderboards.friendCoinBox.gameObject, menuManager.waiting, menuManager.wallpapersShow }) {
			g.SetActive (false);
		}
		// The effects and buttons the scripts find on the objects they point at.
		stats.coinsText.gameObject.AddComponent<Colorer> ();
		stats.coinsText.gameObject.AddComponent<Scaler> ();
		stats.highScoreInHighScoreMenu.gameObject.AddComponent<AplhaBlick> ();
		foreach (tk2dSprite ico in stats.mIco) {
			ico.gameObject.AddComponent<Scaler> ();
		}
		stats.twitterButton.gameObject.AddComponent<tk2dButton> ();
		stats.submitFaceBook.targetObject = stats.gameObject;
		foreach (GameObject b in new GameObject[] { stats.dialog.okButton, stats.dialog.cancelButton }) {
			tk2dButton t = b.AddComponent<tk2dButton> ();
			t.targetObject = stats.dialog.gameObject;
			// The messages match the names of Dialog.ok and Dialog.cancel.
			t.messageName = b == stats.dialog.okButton ? "ok" : "cancel";
		}
	}

	T add<T> (Transform parent, string name) where T : Component
	{
		// The first component added of each type becomes the shared one, and later adds of that
		// type never replace it.
		T c = child (parent, name).gameObject.AddComponent<T> ();
		if (!shared.ContainsKey (typeof(T))) {
			shared [typeof(T)] = c;
		}
		return c;
	}

	Transform child (Transform parent, string name)
	{
		GameObject g = new GameObject (name);
		built.Add (g);
		// A null parent leaves the object at the root.
		g.transform.parent = parent;
		return g.transform;
	}

	// Fills each empty public reference field: shared objects where the scene has one, else a new child.
	void fill (Component c, int depth)
	{
		// Recursion stops below depth 3, and only MonoBehaviours have their fields walked.
		if (depth > 3 || !(c is MonoBehaviour)) {
			return;
		}
		foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			// Arrays sized in code but holding no objects count as empty too.
			Array old = f.GetValue (c) as Array;
			// A field is skipped when it is non-null, unless it is an array that is either empty
			// or holds a null slot.
			if (f.GetValue (c) != null && !(old != null && (old.Length == 0 || Array.IndexOf (old, null) >= 0))) {
				continue;
			}
			Type t = f.FieldType;
			if (t.IsArray && typeof(UnityEngine.Object).IsAssignableFrom (t.GetElementType ())) {
				// An existing non-empty array keeps its filled slots and only gets new objects in
				// its null slots. Otherwise a new three-slot array is made, with elements named
				// after the field: "icons" would yield icons0 to icons2.
				Array a = old != null && old.Length > 0 ? old : Array.CreateInstance (t.GetElementType (), 3);
				for (int i = 0; i < a.Length; i++) {
					if (a.GetValue (i) == null) {
						a.SetValue (make (t.GetElementType (), c.transform, f.Name + i, depth), i);
					}
				}
				f.SetValue (c, a);
			} else if (typeof(UnityEngine.Object).IsAssignableFrom (t)) {
				f.SetValue (c, make (t, c.transform, f.Name, depth));
			}
		}
	}

	UnityEngine.Object make (Type t, Transform parent, string name, int depth)
	{
		Component s;
		// Sprites, text meshes, movers and buttons are always made fresh, so each holder displays
		// and moves its own.
		if (shared.TryGetValue (t, out s) && depth >= 0 && !(s is tk2dTextMesh || s is tk2dSprite || s is TransformXMove || s is TransformYMove || s is tk2dButton)) {
			return s;
		}
		if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom (t)) {
			// A UnityEngine.Object that is neither a GameObject nor a Component is made through
			// its parameterless constructor and has no GameObject.
			UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance (t);
			o.name = name;
			return o;
		}
		GameObject g = child (parent, name).gameObject;
		if (t == typeof(GameObject)) {
			return g;
		}
		if (t == typeof(Transform)) {
			return g.transform;
		}
		Component c = g.AddComponent (t);
		// Each new component also gets a text mesh, sprite and sliced sprite beside it, so a
		// lookup of any of these on the referenced object finds one. A sprite object receives no
		// second sprite type.
		foreach (Type extra in new Type[] { typeof(tk2dTextMesh), typeof(tk2dSprite), typeof(tk2dSlicedSprite) }) {
			if (g.GetComponent (extra) == null && !(c is tk2dBaseSprite && typeof(tk2dBaseSprite).IsAssignableFrom (extra))) {
				g.AddComponent (extra);
			}
		}
		// The new component's own empty references are filled one level deeper.
		fill (c, depth + 1);
		return c;
	}
}
