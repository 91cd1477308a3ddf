// Stand-in for the NGUI asset-store package: the widgets the game's scripts use, with only the
// members they call. Not NGUI's code; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public int width = 100;
	public int height = 100;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UIPanel : MonoBehaviour {}
