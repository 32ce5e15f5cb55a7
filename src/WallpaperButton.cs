/*
 * Drives one tile of the wallpaper menu, and its id picks one of three kinds. An id equal to
 * PixelWallMenu.limitToPassLevel.Length is the global wallpaper, unlocked once globalDataProgres
 * reaches 1. Other non-negative ids are pixel-wall ranks, unlocked by completedLevels. Negative
 * ids are collectibles whose colorId is -1 - id. init and save persist the generated flag and the
 * layout arrays through DataSaver, under keys built from wallpaperGeneratedKey and id. canGen
 * reports whether the tile is unlocked, preparDraw sends drawing to the matching routine, and
 * Click hands the tile to the generator and marks it generated.
 */
using System;
using AssemblyCSharp;
using UnityEngine;

public class WallpaperButton : MonoBehaviour
{
	/// <summary>
	/// Prefix of every DataSaver key for this tile; the id, an array tag and an index are appended,
	/// so for id 3 posX[0] is stored under WallpaperGeneratedAndSaved3px0.
	/// </summary>
	public const string wallpaperGeneratedKey = "WallpaperGeneratedAndSaved";

	public MenuScroller holder;

	public PixelWallMenu pixelWall;

	public Transform holderInCollectibleMenu;

	public int id;

	public StatsManager stats;

	public WallPaperGenerator generator;

	public tk2dTextMesh nameText;

	public tk2dTextMesh wp;

	public tk2dSprite hat;

	public tk2dSprite player;

	public tk2dSprite bg;

	public Transform gem;

	public GameObject img;

	public GameObject questionMark;

	public tk2dTextMesh condition;

	public GameObject newLabel;

	/// <summary>
	/// The lengths of these arrays decide how many keys init and save read and write, so resizing
	/// one changes the stored key set.
	/// </summary>
	public float[] posX = new float[8];

	public float[] posY = new float[8];

	public float[] posXw = new float[10];

	public float[] posYw = new float[10];

	public int[] shapeIDs = new int[11];

	/// <summary>
	/// Set by Click; while it is false and the tile is unlocked, newLabel is shown.
	/// </summary>
	public bool generated;


	public void init()
	{
		// A missing key reads as -1, so only a stored 1 counts as generated; save writes only 0 or
		// 1.
		generated = (DataSaver.GetInt(wallpaperGeneratedKey + id, -1) == 1);
		if (id == 10 && !DataSaver.hasIntKey(wallpaperGeneratedKey + id))
		{
			generated = false;
		}
		// The global tile persists only its generated flag; no layout keys are read for it.
		if (id != PixelWallMenu.limitToPassLevel.Length)
		{
			for (int i = 0; i < posX.Length; i++)
			{
				// Keys never written load as float.MinValue or int.MinValue rather than zero.
				posX[i] = DataSaver.GetFloat(wallpaperGeneratedKey + id + "px" + i, float.MinValue);
				posY[i] = DataSaver.GetFloat(wallpaperGeneratedKey + id + "py" + i, float.MinValue);
			}
			for (int j = 0; j < shapeIDs.Length; j++)
			{
				shapeIDs[j] = DataSaver.GetInt(wallpaperGeneratedKey + id + "shape" + j, int.MinValue);
			}
			for (int k = 0; k < posXw.Length; k++)
			{
				posXw[k] = DataSaver.GetFloat(wallpaperGeneratedKey + id + "pxW" + k, float.MinValue);
				posYw[k] = DataSaver.GetFloat(wallpaperGeneratedKey + id + "pyW" + k, float.MinValue);
			}
		}
	}

	public void save()
	{
		// Mirrors init key for key, so the two methods must change together if the key format or
		// the array lengths change.
		DataSaver.SetInt(wallpaperGeneratedKey + id, generated ? 1 : 0);
		if (id != PixelWallMenu.limitToPassLevel.Length)
		{
			for (int i = 0; i < posX.Length; i++)
			{
				DataSaver.SetFloat(wallpaperGeneratedKey + id + "px" + i, posX[i]);
				DataSaver.SetFloat(wallpaperGeneratedKey + id + "py" + i, posY[i]);
			}
			for (int j = 0; j < shapeIDs.Length; j++)
			{
				DataSaver.SetInt(wallpaperGeneratedKey + id + "shape" + j, shapeIDs[j]);
			}
			for (int k = 0; k < posXw.Length; k++)
			{
				DataSaver.SetFloat(wallpaperGeneratedKey + id + "pxW" + k, posXw[k]);
				DataSaver.SetFloat(wallpaperGeneratedKey + id + "pyW" + k, posYw[k]);
			}
		}
	}

	public bool canGen()
	{
		// Three unlock rules share one id space. Example: with completedLevels 4, id 3 is unlocked
		// and id 4 is not, and id -3 looks up the collectible with colorId 2.
		if (id == PixelWallMenu.limitToPassLevel.Length)
		{
			return pixelWall.globalDataProgres >= 1f;
		}
		if (id >= 0)
		{
			return pixelWall.completedLevels > id;
		}
		int colorId = -1 - id;
		CollectibleItem item = holderInCollectibleMenu.GetChild(0).GetComponent<CollectibleItem>();
		// Linear search over the collectible menu's children; if no colorId matches, item is left
		// at the last child checked. preparDraw runs on the item before its collected flag is
		// read.
		for (int i = 0; i < holderInCollectibleMenu.childCount; i++)
		{
			item = holderInCollectibleMenu.GetChild(i).GetComponent<CollectibleItem>();
			if (item.colorId == colorId)
			{
				break;
			}
		}
		item.preparDraw();
		return item.collected;
	}

	public void preparDraw()
	{
		// The global tile deactivates itself until progress reaches 1 instead of showing a locked
		// state.
		if (id == PixelWallMenu.limitToPassLevel.Length)
		{
			if (pixelWall.globalDataProgres >= 1f)
			{
				gameObject.SetActive(true);
				gem.gameObject.SetActive(false);
				newLabel.SetActive(!generated);
				questionMark.SetActive(false);
				img.SetActive(true);
				GetComponent<tk2dButton>().enabled = true;
				bg.color = Color.black;
				hat.gameObject.SetActive(false);
				player.spriteId = stats.hats.sprites[0];
				player.gameObject.SetActive(true);
				condition.gameObject.SetActive(false);
				nameText.text = Language.Get("GLOBALWALL_WALLPAPER");
				nameText.Commit();
				nameText.gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		else if (id >= 0)
		{
			preparDrawPixelWall();
		}
		else
		{
			preparDrawCollectible();
		}
	}

	public void preparDrawCollectible()
	{
		player.gameObject.SetActive(false);
		hat.gameObject.SetActive(false);
		int colorId = -1 - id;
		CollectibleItem item = holderInCollectibleMenu.GetChild(0).GetComponent<CollectibleItem>();
		for (int i = 0; i < holderInCollectibleMenu.childCount; i++)
		{
			item = holderInCollectibleMenu.GetChild(i).GetComponent<CollectibleItem>();
			if (item.colorId == colorId)
			{
				break;
			}
		}
		item.preparDraw();
		// Builds the gem grid once: the first copy clones gem itself and later ones clone its
		// first child, all parented under gem. Once the child count reaches 95, later calls skip
		// this step.
		if (gem.childCount < 95)
		{
			for (int j = 1; j < 96; j++)
			{
				Transform copy;
				if (j == 1)
				{
					copy = UnityEngine.Object.Instantiate<Transform>(gem);
				}
				else
				{
					copy = UnityEngine.Object.Instantiate<Transform>(gem.GetChild(0));
				}
				copy.parent = gem;
			}
		}
		nameText.text = Language.Get("COLLECTIBLE_" + colorId);
		if (item.collected)
		{
			bg.color = ColorManager.sets[colorId].oddColor;
			GetComponent<tk2dButton>().enabled = true;
			questionMark.SetActive(false);
			img.SetActive(true);
			player.gameObject.SetActive(false);
			gem.gameObject.SetActive(true);
			newLabel.SetActive(!generated);
			// Copies the collectible's gem pattern at half scale. Slot 0 is gem itself, offset
			// down 10 and, unless colorId is 8, left 2; slot k mirrors child k-1 of the item's
			// gem.
			for (int k = 0; k < CollectibleItem.GEMLIMIT[item.colorId]; k++)
			{
				Transform slot;
				Transform child;
				if (k == 0)
				{
					slot = gem;
					child = item.gem.transform;
					slot.localPosition = child.localPosition * 0.5f + new Vector3((colorId != 8) ? -2f : 0f, -10f, 0f);
				}
				else
				{
					slot = gem.GetChild(k - 1);
					child = item.gem.transform.GetChild(k - 1);
					slot.gameObject.SetActive(true);
					slot.localPosition = child.localPosition * 0.5f;
				}
				// Recolouring rule: transparent stays as it is, white or the set's odd color
				// become whitetransparent, whitetransparent or the even color become white, and
				// anything else becomes black.
				if (child.GetComponent<tk2dSprite>().color.a == 0f)
				{
					slot.GetComponent<tk2dSprite>().color = child.GetComponent<tk2dSprite>().color;
				}
				else if (child.GetComponent<tk2dSprite>().color == Color.white || child.GetComponent<tk2dSprite>().color == ColorManager.sets[colorId].oddColor)
				{
					slot.GetComponent<tk2dSprite>().color = ColorManager.whitetransparent;
				}
				else if (child.GetComponent<tk2dSprite>().color == ColorManager.whitetransparent || child.GetComponent<tk2dSprite>().color == ColorManager.sets[colorId].evenColor)
				{
					slot.GetComponent<tk2dSprite>().color = Color.white;
				}
				else
				{
					slot.GetComponent<tk2dSprite>().color = Color.black;
				}
			}
			// Hides the unused slots; with a GEMLIMIT of 40, children 39 to 94 are deactivated.
			for (int l = CollectibleItem.GEMLIMIT[item.colorId]; l < 96; l++)
			{
				gem.GetChild(l - 1).gameObject.SetActive(false);
			}
			nameText.color = ColorManager.okColor;
			wp.color = ColorManager.okColor;
			wp.Commit();
			// Translating by the target minus the current y leaves the label at local y -84
			// wherever earlier draws left it, provided nothing is rotated or scaled, so redraws
			// don't drift.
			wp.transform.Translate(0f, -84f - wp.transform.localPosition.y, 0f);
			nameText.transform.Translate(0f, -60f - nameText.transform.localPosition.y, 0f);
		}
		else
		{
			newLabel.SetActive(false);
			questionMark.SetActive(true);
			img.SetActive(false);
			GetComponent<tk2dButton>().enabled = false;
			// When the resolution override scale is below 1, the hint text is hidden rather than
			// filled in.
			if (holder.cam.currentResolutionOverride.scale < 1f)
			{
				condition.gameObject.SetActive(false);
			}
			else
			{
				condition.text = string.Format(Language.Get("WALLPAPER_MENU_COLLECT"), Language.Get("COLLECTIBLE_" + colorId));
				condition.Commit();
			}
			nameText.color = new Color(0.6f, 0.6f, 0.6f);
			wp.color = new Color(0.6f, 0.6f, 0.6f);
			wp.Commit();
			// Locked tiles place both labels 20 units higher than unlocked ones (-64 and -40
			// against -84 and -60).
			wp.transform.Translate(0f, -64f - wp.transform.localPosition.y, 0f);
			nameText.transform.Translate(0f, -40f - nameText.transform.localPosition.y, 0f);
		}
		nameText.Commit();
	}

	public void preparDrawPixelWall()
	{
		gem.gameObject.SetActive(false);
		// id 9 uses the WALLPAPER_GOD prefix. The rank key is 1-based, so id 0 reads
		// WALLPAPER_RANK_NAME_1.
		nameText.text = ((id != 9) ? Language.Get("WALLPAPER_PIXEL") : Language.Get("WALLPAPER_GOD")) + " " + Language.Get("WALLPAPER_RANK_NAME_" + (id + 1));
		if (pixelWall.completedLevels > id)
		{
			newLabel.SetActive(!generated);
			questionMark.SetActive(false);
			img.SetActive(true);
			GetComponent<tk2dButton>().enabled = true;
			// A recorded colorId of -1 falls back to light grey; otherwise id 9 gets its own
			// sprite, id 10 a black fill, and the rest the set's odd color.
			if (PixelWallMenu.colorIdWhenWallCompleted[id] != -1)
			{
				if (id == 9)
				{
					bg.spriteId = 108;
					bg.color = Color.white;
					bg.scale = new Vector3(0.64f, 0.65f, 1f);
				}
				else
				{
					bg.spriteId = 0;
					bg.scale = new Vector3(9f, 10f, 1f);
					if (id == 10)
					{
						bg.color = Color.black;
					}
					else
					{
						bg.color = ColorManager.sets[PixelWallMenu.colorIdWhenWallCompleted[id]].oddColor;
					}
				}
			}
			else
			{
				bg.spriteId = 0;
				bg.scale = new Vector3(9f, 10f, 1f);
				bg.color = new Color(0.9f, 0.9f, 0.9f);
			}
			if (PixelWallMenu.hatsIdWhenWallCompleted[id] != -1)
			{
				// For id 10, the shared static hatsIdWhenWallCompleted entry is overwritten with 0
				// before it is read.
				if (id == 10)
				{
					PixelWallMenu.hatsIdWhenWallCompleted[id] = 0;
				}
				hat.spriteId = stats.hats.hats[PixelWallMenu.hatsIdWhenWallCompleted[id]];
				// The hat is shown only for sprite ids above 1.
				hat.gameObject.SetActive(hat.spriteId > 1);
				player.spriteId = stats.hats.sprites[PixelWallMenu.hatsIdWhenWallCompleted[id]];
				player.gameObject.SetActive(true);
			}
			else
			{
				hat.gameObject.SetActive(false);
				player.gameObject.SetActive(false);
			}
			nameText.color = ColorManager.okColor;
			wp.color = Color.black;
			wp.Commit();
			wp.transform.Translate(0f, -84f - wp.transform.localPosition.y, 0f);
			nameText.transform.Translate(0f, -60f - nameText.transform.localPosition.y, 0f);
		}
		else
		{
			newLabel.SetActive(false);
			questionMark.SetActive(true);
			img.SetActive(false);
			GetComponent<tk2dButton>().enabled = false;
			if (holder.cam.currentResolutionOverride.scale < 1f)
			{
				condition.gameObject.SetActive(false);
			}
			else
			{
				// Example: id 2 formats WALLPAPER_MENU_FINISH_MORE with 3 and limitToPassLevel[2].
				condition.text = string.Format(Language.Get("WALLPAPER_MENU_FINISH_MORE"), id + 1, PixelWallMenu.limitToPassLevel[id]);
				condition.Commit();
			}
			nameText.color = new Color(0.6f, 0.6f, 0.6f);
			wp.color = new Color(0.6f, 0.6f, 0.6f);
			wp.Commit();
			wp.transform.Translate(0f, -64f - wp.transform.localPosition.y, 0f);
			nameText.transform.Translate(0f, -40f - nameText.transform.localPosition.y, 0f);
		}
		nameText.Commit();
	}

	public void Click()
	{
		if (!holder.allowClick)
		{
			return;
		}
		// Closes the friend coin box and the slide-in coin label before the generator takes over.
		if (stats.leaderbordsBG.GetComponent<FacebookLeaderboards>().friendCoinBox.gameObject.activeSelf)
		{
			stats.leaderbordsBG.GetComponent<FacebookLeaderboards>().hideFriendsCoinBox();
		}
		if (stats.menuManager.gameManager.burstly.tr.gameObject.activeSelf)
		{
			stats.menuManager.gameManager.burstly.onlyHide();
		}
		this.generator.prepareDraw(this.id, this);
		// Set after prepareDraw, so the next redraw hides newLabel; the flag reaches storage only
		// when save runs.
		this.generated = true;
		this.stats.menuManager.initWallpapersShow();
	}

	private void Update()
	{
	}
}
