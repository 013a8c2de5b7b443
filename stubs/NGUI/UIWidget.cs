// Replaces NGUI 2.x widgets (UIWidget, UISprite, UISlicedSprite, UIFilledSprite, UILabel, UITexture, UIFont), written from the game's calls.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public Transform cachedTransform { get { return transform; } }
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite { }

public class UILabel : UIWidget {
	public string text = "";
	public UIFont font;
}

public class UITexture : UIWidget {
	public Material material;
}

public class UIFont : MonoBehaviour { }
