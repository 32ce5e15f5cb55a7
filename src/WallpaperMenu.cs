/*
 * Builds and manages the whole wallpaper grid from one template button. init clones the template,
 * gives each copy an id and position, and loads each copy's saved state. The array is built lazily
 * from Start or preparDraw. save, resetProgres and haveNew loop over it, and resetProgres and
 * haveNew expect init to have run already.
 */
using System;
using AssemblyCSharp;
using UnityEngine;

public class WallpaperMenu : MonoBehaviour
{
	public WallpaperButton button;

	public MenuScroller holder;

	private WallpaperButton[] buttons;

	private float baseMaxY;


	private void Start()
	{
		if (buttons == null)
		{
			init();
		}
	}

	public void save()
	{
		if (buttons == null)
		{
			return;
		}
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].save();
		}
	}
	public void resetProgres()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].generated = false;
		}
	}

	public bool haveNew()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			if (!buttons[i].generated && buttons[i].canGen())
			{
				return true;
			}
		}
		return false;
	}

	private void init()
	{
		float columnSpacing = 150f;
		if (this.transform.parent.GetComponent<tk2dCamera>().ScaledResolution.x > 650f)
		{
			columnSpacing = 174f;
			this.button.transform.Translate(-24f, 0f, 0f);
		}
		else
		{
			this.holder.transform.Translate(10f, 0f, 0f);
		}
		// One button per pixel-wall level, one per color set, plus one for the global wallpaper.
		this.buttons = new WallpaperButton[PixelWallMenu.limitToPassLevel.Length + ColorManager.sets.Length + 1];
		this.buttons[0] = this.button;
		for (int i = 1; i < this.buttons.Length; i++)
		{
			this.buttons[i] = UnityEngine.Object.Instantiate<WallpaperButton>(this.button);
			Transform transform = this.buttons[i].transform;
			transform.parent = this.button.transform.parent;
			transform.localPosition = this.button.transform.localPosition;
			// Even indices fill the left column with pixel-wall ids, and odd ones fill the right
			// column with collectible ids -1, -2 and so on. The last two go below in the left
			// column. Example with 22 buttons: index 20 gets id 10 at row 10, and index 21 gets id
			// 11 at row 11.
			if (i >= this.buttons.Length - 2)
			{
				int doubledRow = i + ((i != this.buttons.Length - 2) ? 2 : 1);
				transform.Translate(0f, -(doubledRow / 2) * 290f, 0f);
				this.buttons[i].id = doubledRow / 2;
			}
			else if (i % 2 == 0)
			{
				transform.Translate(0f, -(i / 2) * 290f, 0f);
				this.buttons[i].id = i / 2;
			}
			else
			{
				transform.Translate(2f * columnSpacing, -(i / 2) * 290f, 0f);
				this.buttons[i].id = -(i + 1) / 2;
			}
			this.buttons[i].init();
		}
		// The template keeps its own id and is loaded last, after the clones have copied its
		// fields.
		this.buttons[0].init();
		this.holder.init();
		this.baseMaxY = this.holder.maxTranslateY;
		// When the last button is unlocked, the scroll range grows by one step, floored at 0.
		if (this.buttons[this.buttons.Length - 1].canGen())
		{
			this.holder.maxTranslateY = this.baseMaxY + this.holder.step;
			if (this.holder.maxTranslateY < 0f)
			{
				this.holder.maxTranslateY = 0f;
			}
		}
	}

	public void preparDraw()
	{
		if (this.buttons == null)
		{
			this.init();
		}
		for (int i = 0; i < this.buttons.Length; i++)
		{
			this.buttons[i].preparDraw();
		}
		if (this.buttons[this.buttons.Length - 1].canGen())
		{
			this.holder.maxTranslateY = this.baseMaxY + this.holder.step;
			if (this.holder.maxTranslateY < 0f)
			{
				this.holder.maxTranslateY = 0f;
			}
		}
		this.holder.resetPos();
	}

	private void Update()
	{
	}
}
