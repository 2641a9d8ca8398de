// Stand-in for NGUI's widgets: UIWidget, UILabel, UISprite, UITexture and UIPanel.
// They hold their values only; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
	public int width { get; set; } = 100;
	public int depth { get; set; }

	// Does nothing here, as nothing is drawn (a real widget would resize itself to its texture's pixel size).
	public void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
}
