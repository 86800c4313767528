// Stand-in for NGUI (Tasharen UI library): widgets keep their values; nothing is drawn.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public int depth { get; set; }
    public virtual int width { get; set; } = 100;
    public int height { get; set; } = 100;

    // Would size the widget to its art; there is none.
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    const int FontSize = 22;
    static readonly Regex ColorTag = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-)\]");

    public string text { get; set; } = "";

    // Longest line * font size by lines * font size, colour tags not counted.
    public Vector2 printedSize
    {
        get
        {
            if (string.IsNullOrEmpty(text)) return Vector2.zero;
            string[] lines = ColorTag.Replace(text, "").Replace("\r", "").Split('\n');
            return new Vector2(lines.Max(l => l.Length) * FontSize, lines.Length * FontSize);
        }
    }

    // The label resizes to its text.
    public override int width { get { return (int)printedSize.x; } set { } }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
    public UIAtlas atlas { get; set; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIAtlas : MonoBehaviour { }

public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix { get; set; }
}

// Only switched on and off by the game.
public class TweenRotation : MonoBehaviour { }
