// Stand-in for the 2D Toolkit (tk2d) plug-in: sprite collections of blank placeholder art, where
// each sprite name gets the next id the first time it is asked for, and sprites that keep their
// collection, sprite id and colour. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class tk2dSpriteCollectionData {
	public string name;

	readonly List<string> names = new List<string>();
	readonly Dictionary<string, int> ids = new Dictionary<string, int>();

	static tk2dSpriteCollectionData placeholder;

	// The one shared collection that sprites use unless given another.
	public static tk2dSpriteCollectionData Placeholder {
		get {
			if (placeholder == null) {
				placeholder = new tk2dSpriteCollectionData();
				placeholder.name = "Placeholder";
			}
			return placeholder;
		}
	}

	public int GetSpriteIdByName(string name) {
		int id;
		if (!ids.TryGetValue(name, out id)) {
			id = names.Count;
			names.Add(name);
			ids[name] = id;
		}
		return id;
	}

	// Null for an id that was never given out.
	public string GetSpriteName(int id) {
		if (id < 0 || id >= names.Count) {
			return null;
		}
		return names[id];
	}
}

public class tk2dSprite : MonoBehaviour {
	public tk2dSpriteCollectionData collection = tk2dSpriteCollectionData.Placeholder;
	public int spriteId = -1;

	// Kept as given, out-of-range values too (Unity clamps only when rendering).
	[SerializeField] Color mColor = Color.white;

	public Color color {
		get { return mColor; }
		set { mColor = value; }
	}

	public int GetSpriteIdByName(string name) {
		return collection.GetSpriteIdByName(name);
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId) {
		collection = newCollection;
		spriteId = newSpriteId;
	}

	public string CurrentSpriteName {
		get { return collection != null ? collection.GetSpriteName(spriteId) : null; }
	}
}
