// Stand-in for the tk2d toolkit: sprites, text meshes, buttons and camera; a renderer, so it keeps values only.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Color mySecondColor = Color.white;
	public Vector3 scale = Vector3.one;
	public float myLineWidth;

	public void Commit() {
		int longest = 0;
		foreach (string line in (text ?? "").Split('\n')) {
			longest = Math.Max(longest, line.Length);
		}
		myLineWidth = longest * 20f * scale.x;
	}

	public void nonRecomputeCommit() {
		Commit();
	}

	public void setTextDirty() {
	}
}

public class tk2dButton : MonoBehaviour {
	public GameObject targetObject;
	public string messageName = "";

	// A tap: the button sends its message to its target.
	public void Tap() {
		if (enabled && gameObject.activeInHierarchy && targetObject && !string.IsNullOrEmpty(messageName)) {
			targetObject.SendMessage(messageName);
		}
	}
}

public class tk2dCameraResolutionOverride {
	public float scale = 1f;
}

public class tk2dCamera : MonoBehaviour {
	public Vector2 ScaledResolution = new Vector2(640f, 960f);
	public tk2dCameraResolutionOverride currentResolutionOverride = new tk2dCameraResolutionOverride();
}
