using System.Collections.Generic;
using System.Drawing;

namespace Astrix;

// ===================================================================================
//  Theme: the dark palette every control paints with
// ===================================================================================
static class Theme
{
    public static readonly Color Bg = Color.FromArgb(14, 16, 22);
    public static readonly Color Panel = Color.FromArgb(19, 22, 30);
    public static readonly Color Card = Color.FromArgb(27, 31, 41);
    public static readonly Color CardHover = Color.FromArgb(34, 39, 52);
    public static readonly Color Text = Color.FromArgb(236, 239, 245);
    public static readonly Color Muted = Color.FromArgb(138, 147, 166);
    public static readonly Color Faint = Color.FromArgb(52, 59, 76);
    public static readonly Color Accent2 = Color.FromArgb(255, 184, 76);
    // The accent picker replaces this at run time.
    public static Color Accent = Color.FromArgb(64, 200, 160);
}

// One category: its colour and the line shown under its title
class CatMeta
{
    public Color Col;
    public string Desc;
    public CatMeta(Color col, string desc) { Col = col; Desc = desc; }
}

static class Cats
{
    static readonly Dictionary<string, CatMeta> all = new Dictionary<string, CatMeta>
    {
        { "All", new CatMeta(Color.FromArgb(64, 200, 160), "Every tweak in one place, grouped by what it improves.") },
        { "Performance", new CatMeta(Color.FromArgb(96, 140, 255), "Snappier apps, faster start-up and less background load.") },
        { "Privacy", new CatMeta(Color.FromArgb(180, 120, 255), "Less telemetry, tracking and data sent home.") },
        { "Cleanup", new CatMeta(Color.FromArgb(255, 140, 90), "Temporary files, caches and leftovers that take up space.") },
        { "Network", new CatMeta(Color.FromArgb(70, 190, 230), "Lower latency and steadier connections.") },
    };
    // An unknown name gets the All entry.
    public static CatMeta Get(string name) { return name != null && all.TryGetValue(name, out CatMeta m) ? m : all["All"]; }
}

// ===================================================================================
//  Opt: one tweak shown by a Card
// ===================================================================================
class Opt
{
    public string Title, Desc, Category;
    public bool DefaultOn, NeedsReboot;
    public int Tier;                              // 0 free, 1 Plus, any other Pro
    public Color Accent { get { return Cats.Get(Category).Col; } }
}
