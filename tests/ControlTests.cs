using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Astrix;
using Xunit;

public class ControlTests
{
    [DllImport("user32.dll")] static extern void LastMessage(out IntPtr h, out int msg, out IntPtr w);
    [DllImport("user32.dll")] static extern IntPtr SendMessage(IntPtr h, int msg, IntPtr w, IntPtr l);

    // Calls a control's own protected handler, as a real mouse event would.
    static void Raise(Control c, string handler, EventArgs e)
    {
        typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
    }
    static MouseEventArgs Left { get { return new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0); } }
    // Paints the control as it stands and reads one pixel.
    static int Pixel(Control c, int x, int y)
    {
        using (Bitmap b = new Bitmap(c.Width, c.Height))
        {
            c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
            return b.GetPixel(x, y).ToArgb();
        }
    }

    [Fact]
    public void CardClickFlipsCheckedBeforeToggledAndDrawsTheAccentBar()
    {
        Card card = new Card(new Opt { Title = "Clear caches", Desc = "d", Category = "Cleanup" }) { Width = 500 };
        bool seen = false;
        card.Toggled += delegate { seen = card.Checked; };
        Raise(card, "OnMouseClick", Left);
        Assert.True(seen);
        Assert.Equal(Cats.Get("Cleanup").Col.ToArgb(), Pixel(card, 2, 35));
    }

    [Fact]
    public void LockedCardRaisesOnlyLockedClickAndNeverDrawsOn()
    {
        Card card = new Card(new Opt { Title = "t", Desc = "d", Category = "Privacy", DefaultOn = true, Tier = 2 }) { Width = 500, Locked = true };
        int toggled = 0, locked = 0;
        card.Toggled += delegate { toggled++; };
        card.LockedClick += delegate { locked++; };
        Raise(card, "OnMouseClick", Left);
        Assert.Equal(0, toggled);
        Assert.Equal(1, locked);
        Assert.True(card.Checked);
        Assert.NotEqual(card.Opt.Accent.ToArgb(), Pixel(card, 2, 35));
    }

    [Fact]
    public void SettingToggleClickFlipsAndDrawsTheSwitchInTheAccent()
    {
        SettingToggle t = new SettingToggle("Start with system", "d", false);
        int toggled = 0;
        t.Toggled += delegate { toggled++; };
        Raise(t, "OnMouseClick", Left);
        Assert.True(t.Checked);
        Assert.Equal(1, toggled);
        Assert.Equal(Theme.Accent.ToArgb(), Pixel(t, t.Width - 70, t.Height / 2));
    }

    [Fact]
    public void SwatchClickHandsOverItsColourAndTheRingMatchesByArgb()
    {
        Color old = Theme.Accent, picked = Color.Empty;
        try
        {
            // The host stores the picked colour as a plain ARGB value; the named swatch still wears the ring.
            Action<Color> pick = c => { picked = c; Theme.Accent = Color.FromArgb(c.ToArgb()); };
            SwatchBtn red = new SwatchBtn(Color.Red, pick), blue = new SwatchBtn(Color.Blue, pick);
            Panel row = new Panel();
            row.Controls.Add(red); row.Controls.Add(blue);
            Raise(red, "OnClick", EventArgs.Empty);
            Assert.Equal(Color.Red, picked);
            Assert.NotEqual(Theme.Bg.ToArgb(), Pixel(red, 1, 17));
            Assert.Equal(Theme.Bg.ToArgb(), Pixel(blue, 1, 17));
        }
        finally { Theme.Accent = old; }
    }

    [Fact]
    public void HeroShowsTheReclaimPillForCleanup()
    {
        Hero h = new Hero { Width = 800, Cat = "Cleanup", Count = 3, Reclaim = 1610612736 };
        Assert.NotEqual(Theme.Bg.ToArgb(), Pixel(h, h.Width - 18, 67));
        Assert.NotEqual(Theme.Bg.ToArgb(), Pixel(h, 28, 20));        // category chip
    }

    [Theory]
    [InlineData("Privacy", 1000L)]
    [InlineData("All", -1L)]
    public void HeroHidesTheReclaimPillOutsideAllAndCleanupOrWithoutAFigure(string cat, long reclaim)
    {
        Hero h = new Hero { Width = 800, Cat = cat, Reclaim = reclaim };
        Assert.Equal(Theme.Bg.ToArgb(), Pixel(h, h.Width - 18, 67));
    }

    [Theory]
    [InlineData(1610612736L, "1.5 GB")]
    [InlineData(0L, "0 MB")]
    public void HeroSizeText(long bytes, string text)
    {
        MethodInfo human = typeof(Hero).GetMethod("Human", BindingFlags.NonPublic | BindingFlags.Static);
        Assert.Equal(text, human.Invoke(null, new object[] { bytes }));
    }

    [Fact]
    public void FlatBtnFillsWhenSolidAndOnlyOutlinesWhenGhost()
    {
        FlatBtn solid = new FlatBtn { Width = 120, Height = 36, Fill = Color.FromArgb(200, 60, 60) };
        Color c = Color.FromArgb(Pixel(solid, 6, 18));
        Assert.True(c.R > 120 && c.G < 80 && c.B < 80, c.ToString());
        FlatBtn ghost = new FlatBtn { Width = 120, Height = 36, Ghost = true };
        Assert.Equal(Theme.Panel.ToArgb(), Pixel(ghost, 6, 18));
    }

    [Fact]
    public void ActiveCatBtnDrawsItsCategoryBar()
    {
        CatBtn b = new CatBtn("Privacy") { Width = 220, Active = true };
        Assert.Equal(Cats.Get("Privacy").Col.ToArgb(), Pixel(b, 1, 22));
    }

    [Fact]
    public void NegativeCountHidesTheCatBtnBadge()
    {
        CatBtn b = new CatBtn("Network") { Width = 220 };
        Assert.NotEqual(Theme.Panel.ToArgb(), Pixel(b, b.Width - 15, 22));
        b.Count = -1;
        Assert.Equal(Theme.Panel.ToArgb(), Pixel(b, b.Width - 15, 22));
    }

    [Fact]
    public void SearchBoxSendsTheCueAndLaysOutItsBox()
    {
        SearchBox s = new SearchBox();
        LastMessage(out IntPtr h, out int msg, out IntPtr w);
        Assert.Equal(s.Box.Handle, h);
        Assert.Equal(0x1501, msg);
        Assert.Equal(new IntPtr(1), w);
        s.Width = 300;
        Assert.Equal(42, s.Box.Left);
        Assert.Equal(240, s.Box.Width);
        Assert.Equal((s.Height - s.Box.Height) / 2, s.Box.Top);
    }

    [Fact]
    public void GripPressSendsItsHitTestToTheFormOnlyWhenNormal()
    {
        Form f = new Form();
        Grip g = new Grip(2, Cursors.SizeAll, Color.Black);
        f.Controls.Add(g);
        Raise(g, "OnMouseDown", Left);
        LastMessage(out IntPtr h, out int msg, out IntPtr w);
        Assert.Equal(f.Handle, h);
        Assert.Equal(0xA1, msg);
        Assert.Equal(new IntPtr(2), w);
        SendMessage(IntPtr.Zero, 0, IntPtr.Zero, IntPtr.Zero);
        f.WindowState = FormWindowState.Maximized;
        Raise(g, "OnMouseDown", Left);
        LastMessage(out h, out msg, out w);
        Assert.Equal(0, msg);
    }
}
