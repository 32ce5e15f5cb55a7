/*
 * Checks WallpaperMenu: the tile layout it builds, how each WallpaperButton draws its lock, gem
 * and names from the progress values, clicking to generate a wallpaper, and saving those layouts.
 * The helpers find buttons by id among the holder's children, and L joins a button's four position
 * arrays so two layouts compare as one list. Progress is set through pixelWall, ColorManager and
 * the static completed-wall arrays before preparDraw.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WallpaperTests
{
	static WallpaperButton[] all (Scene s)
	{
		Transform h = s.wallpaperMenu.holder.transform;
		// Buttons are returned in child order, so index 20 is the last child.
		return Enumerable.Range (0, h.childCount).Select (i => h.GetChild (i).GetComponent<WallpaperButton> ()).ToArray ();
	}

	static WallpaperButton T (Scene s, int id) => all (s).First (b => b.id == id);

	static float[] L (WallpaperButton b) => b.posX.Concat (b.posY).Concat (b.posXw).Concat (b.posYw).ToArray ();

	[Fact]
	public void BuildsMenu ()
	{
		Scene s = Play.start ();
		WallpaperButton[] t = all (s);
		Assert.Equal (Enumerable.Range (-9, 21), t.Select (b => b.id).OrderBy (i => i));
		Assert.Equal (11, t [20].id);
		foreach (WallpaperButton b in t) {
			// Ids 0 and up sit in the left column at row id, and negative ids in the column at x
			// 300 at row -id-1, with rows 290 apart; id -3 goes to (300, -580).
			Assert.Equal (new Vector3 (b.id < 0 ? 300 : 0, -290 * (b.id < 0 ? -b.id - 1 : b.id), 0), b.transform.localPosition);
			// Every button but the first has its own gem under its own transform and its own posX
			// array.
			Assert.True (b == t [0] || b.gem != t [0].gem && b.gem.parent == b.transform && b.posX != t [0].posX);
		}
		float m = s.wallpaperMenu.holder.maxTranslateY;
		s.pixelWall.globalDataProgres = 1;
		s.wallpaperMenu.preparDraw ();
		// Full global progress shows tile 11, which adds one row of 290 to the scroll limit.
		Assert.Equal (m + 290, s.wallpaperMenu.holder.maxTranslateY);
		s = Scene.Build (Play.server.address);
		// At a width of 700 the right column moves from x 300 to x 324.
		s.cam.ScaledResolution = new Vector2 (700, 960);
		EngineLoop.Step ();
		Assert.Equal (new Vector3 (324, -290, 0), T (s, -2).transform.localPosition);
	}

	[Fact]
	public void DrawsTiles ()
	{
		Scene s = Play.start ();
		// Two completed walls unlock tiles 0 and 1, so tile 1 is enabled and new while tile 2
		// stays locked and shows its condition.
		s.pixelWall.completedLevels = 2;
		PixelWallMenu.colorIdWhenWallCompleted [1] = 2;
		PixelWallMenu.hatsIdWhenWallCompleted [1] = 3;
		ColorManager.sets [0].collectibleCollected = 12;
		Transform g = s.collectibles.GetChild (0).GetComponent<CollectibleItem> ().gem.transform;
		g.GetChild (0).localPosition = new Vector3 (10, 20, 0);
		g.GetChild (2).GetComponent<tk2dSprite> ().color = new Color (1, 0, 0);
		s.wallpaperMenu.preparDraw ();
		WallpaperButton r = T (s, 1), l = T (s, 2), c = T (s, -1);
		Assert.True (r.GetComponent<tk2dButton> ().enabled && r.newLabel.activeSelf);
		Assert.Equal ("PIXEL PAINTER GOD OF PIXELS", r.nameText.text + " " + T (s, 9).nameText.text);
		Assert.True (r.bg.color == ColorManager.sets [2].oddColor && r.hat.spriteId == 42 && r.player.spriteId == 11);
		Assert.False (l.GetComponent<tk2dButton> ().enabled || l.newLabel.activeSelf);
		Assert.Equal ("FINISH WALL 3\n(3000 PIXELS)COLLECT ALL BLUE GEMS", l.condition.text + T (s, -2).condition.text);
		Assert.True (c.GetComponent<tk2dButton> ().enabled && c.gem.gameObject.activeSelf && c.bg.color == ColorManager.sets [0].oddColor);
		Assert.Equal (new Vector3 (-2, -10, 0), c.gem.localPosition);
		// The collectible's child offset of (10, 20) becomes (5, 10) in the tile's gem.
		Assert.Equal (new Vector3 (5, 10, 0), c.gem.GetChild (0).localPosition);
		Color w = ColorManager.whitetransparent;
		Assert.Equal (new[] { w, w, Color.white, Color.black }, new[] { c.gem, c.gem.GetChild (0), c.gem.GetChild (1), c.gem.GetChild (2) }.Select (x => x.GetComponent<tk2dSprite> ().color));
		// A second draw leaves 95 gem children, of which 11 are active.
		s.wallpaperMenu.preparDraw ();
		Assert.Equal (95, c.gem.childCount);
		Assert.Equal (11, Enumerable.Range (0, 95).Count (i => c.gem.GetChild (i).gameObject.activeSelf));
		Assert.False (T (s, 11).gameObject.activeSelf);
		s.pixelWall.globalDataProgres = 1;
		s.wallpaperMenu.preparDraw ();
		Assert.True (T (s, 11).gameObject.activeSelf);
	}

	[Fact]
	public void ClickTile ()
	{
		Scene s = Play.start ();
		WallpaperMenu w = s.wallpaperMenu;
		s.pixelWall.completedLevels = 1;
		w.preparDraw ();
		WallpaperButton t = T (s, 0);
		GameObject v = s.menuManager.wallpapersShow;
		v.SetActive (false);
		Assert.True (w.haveNew ());
		// With clicks blocked on the holder, a tap neither generates the wallpaper nor opens the
		// viewer.
		w.holder.allowClick = false;
		t.GetComponent<tk2dButton> ().Tap ();
		Assert.False (t.generated || v.activeSelf);
		w.holder.allowClick = true;
		t.GetComponent<tk2dButton> ().Tap ();
		Assert.False (s.leaderboards.friendCoinBox.gameObject.activeSelf || w.haveNew ());
		Assert.True (t.generated && v.activeSelf && s.burstly.tr.allowDeactive && t.generator.shown == t);
		Assert.DoesNotContain (int.MinValue, t.shapeIDs);
		float[] x = (float[])t.posYw.Clone ();
		// A later click fills the broken value again and leaves the other posYw entries as they
		// were.
		t.posYw [3] = float.MinValue;
		t.Click ();
		Assert.NotEqual (float.MinValue, x [3] = t.posYw [3]);
		Assert.Equal (x, t.posYw);
		w.preparDraw ();
		Assert.False (t.newLabel.activeSelf);
		// After a progress reset, tiles count as new again.
		w.resetProgres ();
		Assert.True (w.haveNew ());
	}

	[Fact]
	public void SavedLayouts ()
	{
		Scene s = Play.start ();
		string f = Application.persistentDataPath;
		s.pixelWall.completedLevels = 11;
		s.pixelWall.globalDataProgres = 1;
		s.wallpaperMenu.preparDraw ();
		// Tiles 3 and 11 are generated before saving, and tile 4 is not, to check that only
		// clicked tiles are restored.
		T (s, 3).Click ();
		T (s, 11).Click ();
		WallpaperButton o = T (s, 3);
		s.stats.savePrefs (true);
		s = Play.start (f);
		WallpaperButton t = T (s, 3);
		Assert.True (t.generated && T (s, 11).generated && !T (s, 4).generated);
		Assert.Equal (L (o), L (t));
		Assert.Equal (o.shapeIDs, t.shapeIDs);
		Assert.Equal (o.posXw [2], DataSaver.GetFloat ("WallpaperGeneratedAndSaved3pxW2", 0));
		// Tile 11's layout is restored, yet it has no saved shape key in this format.
		Assert.False (DataSaver.hasIntKey ("WallpaperGeneratedAndSaved11shape0"));
	}
}
