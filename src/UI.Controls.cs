/*
 * Custom-drawn WinForms controls for a dark themed window: toggle rows, colour swatches, a header,
 * a search field, buttons, sidebar category entries and edge strips for moving or resizing a
 * borderless form. Each painted control turns on user painting with double buffering and clears to
 * a theme colour before drawing rounded shapes from Draw.Round. Hover state is tracked in a field,
 * and every change calls Invalidate so OnPaint redraws from current state. Clicks flip state
 * before raising events, so handlers always read the new value. Category visuals come from
 * Cats.Get, and shared colours come from Theme.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Astrix;

// ===================================================================================
//  Card: one tweak row (looks like a card, flips an accent-coloured toggle)
// ===================================================================================
class Card : Panel
{
    public Opt Opt;
    /// <summary>
    /// Set from opt.DefaultOn in the constructor, then flipped by each unlocked click. A locked
    /// card keeps this value but never draws as on.
    /// </summary>
    public bool Checked;
    /// <summary>
    /// Not set in the constructor. The owner must assign it, and should call Invalidate afterwards
    /// because OnPaint reads it for the badge, switch and highlight.
    /// </summary>
    public bool Locked;
    bool hover;
    public event EventHandler Toggled;            // value actually flipped
    public event EventHandler LockedClick;        // tried to toggle a Plus/Pro tweak

    public Card(Opt opt)
    {
        Opt = opt;
        Checked = opt.DefaultOn;
        Height = 70; Margin = new Padding(0, 0, 0, 10); Cursor = Cursors.Hand;
        DoubleBuffered = true;
        SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                 ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }
    protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
    protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }
    /// <summary>
    /// A locked card never changes Checked. It only raises LockedClick. Base handling runs in both
    /// branches so ordinary Click subscribers still fire.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
        if (Locked) { if (LockedClick != null) LockedClick(this, EventArgs.Empty); base.OnMouseClick(e); return; }
        // Checked is updated before Toggled is raised, so handlers see the new state.
        Checked = !Checked; Invalidate();
        if (Toggled != null) Toggled(this, EventArgs.Empty);
        base.OnMouseClick(e);
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias; g.Clear(Theme.Bg);
        // The half-pixel inset and the 1.5 shrink keep the antialiased 1.6px edge stroke inside
        // the client area, so it is not clipped on the right or bottom.
        RectangleF R = new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f);
        // A checked but locked card is drawn exactly like an unchecked one.
        bool on = Checked && !Locked;
        using (GraphicsPath p = Draw.Round(R, 12))
        {
            Color c1 = on ? Color.FromArgb(38, 43, 57) : (hover ? Theme.CardHover : Theme.Card);
            Color c2 = on ? Color.FromArgb(27, 31, 42) : (hover ? Color.FromArgb(29, 33, 44) : Color.FromArgb(22, 25, 33));
            // LinearGradientBrush throws on a zero-size rectangle, so Math.Max keeps the brush
            // valid while the panel is collapsed. The 90 degree angle runs the gradient from top
            // (c1) to bottom (c2).
            using (LinearGradientBrush b = new LinearGradientBrush(new Rectangle(0, 0, Math.Max(1, Width), Math.Max(1, Height)), c1, c2, 90f))
                g.FillPath(b, p);
            // The edge alpha is 135 when on and 70 on hover, giving a strong or faint accent
            // outline. With neither, no outline is drawn.
            if (on)
                using (Pen edge = new Pen(Color.FromArgb(135, Opt.Accent), 1.6f)) g.DrawPath(edge, p);
            else if (hover)
                using (Pen edge = new Pen(Color.FromArgb(70, Opt.Accent), 1.4f)) g.DrawPath(edge, p);
        }
        // accent bar when on
        if (on) using (SolidBrush b = new SolidBrush(Opt.Accent))
                using (GraphicsPath p = Draw.Round(new RectangleF(0, 15, 4, Height - 30), 2)) g.FillPath(b, p);

        // The chip is a 42px square centred vertically: Height/2 - 21 gives 14 at the default
        // height of 70.
        Draw.ChipV(g, new Rectangle(16, Height / 2 - 21, 42, 42), Opt.Accent, Opt.Category);
        using (SolidBrush b = new SolidBrush(Theme.Text))
        using (Font f = new Font("Segoe UI", 10.5f, FontStyle.Bold)) g.DrawString(Opt.Title, f, b, 72, 13);
        using (SolidBrush b = new SolidBrush(Theme.Muted))
        using (Font f = new Font("Segoe UI", 8.75f)) g.DrawString(Opt.Desc, f, b, 72, 36);

        // The reboot badge sits at Width-152, which is left of the switch at Width-80. It is
        // hidden on locked cards, whose tier badge takes its place.
        if (Opt.NeedsReboot && !Locked)
        {
            Rectangle rb = new Rectangle(Width - 152, 24, 58, 20);
            using (GraphicsPath p = Draw.Round(rb, 9))
            using (SolidBrush b = new SolidBrush(Color.FromArgb(40, Theme.Accent2))) g.FillPath(b, p);
            using (SolidBrush b = new SolidBrush(Theme.Accent2))
            using (Font f = new Font("Segoe UI", 7f, FontStyle.Bold)) g.DrawString("REBOOT", f, b, rb.X + 8, rb.Y + 4);
        }
        if (Locked)
        {
            Rectangle rb = new Rectangle(Width - 94, Height / 2 - 13, 64, 26);
            using (GraphicsPath p = Draw.Round(rb, 13))
            using (SolidBrush b = new SolidBrush(Color.FromArgb(38, Theme.Accent2))) g.FillPath(b, p);
            using (SolidBrush b = new SolidBrush(Theme.Accent2))
            using (Font f = new Font("Segoe UI", 8.5f, FontStyle.Bold))
            { StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
              // Tier 1 shows PLUS, and any other tier value shows PRO.
              g.DrawString(Opt.Tier == 1 ? "◆ PLUS" : "◆ PRO", f, b, rb, sf); }
        }
        else Draw.Switch(g, new Rectangle(Width - 80, Height / 2 - 13, 50, 26), Checked, Opt.Accent);
    }
}

// A simple on/off setting row
class SettingToggle : Panel
{
    public event EventHandler Toggled;
    public bool Checked;
    string title, desc;
    bool hover;

    public SettingToggle(string t, string d, bool on)
    {
        title = t; desc = d; Checked = on;
        Height = 66; Width = 400;
        Margin = new Padding(0, 0, 0, 10);
        Cursor = Cursors.Hand;
        DoubleBuffered = true;
        SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                 ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }
    protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
    protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }
    protected override void OnMouseClick(MouseEventArgs e)
    {
        Checked = !Checked; Invalidate();
        if (Toggled != null) Toggled(this, EventArgs.Empty);
        base.OnMouseClick(e);
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias; g.Clear(Theme.Bg);
        RectangleF R = new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f);
        using (GraphicsPath p = Draw.Round(R, 12))
        using (SolidBrush b = new SolidBrush(hover ? Theme.CardHover : Theme.Card)) g.FillPath(b, p);

        using (SolidBrush b = new SolidBrush(Theme.Text))
        using (Font f = new Font("Segoe UI", 10.5f, FontStyle.Bold)) g.DrawString(title, f, b, 22, 12);
        using (SolidBrush b = new SolidBrush(Theme.Muted))
        using (Font f = new Font("Segoe UI", 8.75f)) g.DrawString(desc, f, b, 22, 35);
        Draw.Switch(g, new Rectangle(Width - 80, Height / 2 - 13, 50, 26), Checked, Theme.Accent);
    }
}

// ===================================================================================
//  SwatchBtn: one color choice in the accent picker
// ===================================================================================
class SwatchBtn : Button
{
    public Color Col;
    Action<Color> pick;
    public SwatchBtn(Color c, Action<Color> p)
    {
        Col = c; pick = p; Width = 34; Height = 34;
        Margin = new Padding(0, 0, 12, 0);
        FlatStyle = FlatStyle.Flat; FlatAppearance.BorderSize = 0; Cursor = Cursors.Hand;
        BackColor = Theme.Bg;
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        // After the callback runs, every sibling in the same parent is invalidated. Selection is
        // not stored; each swatch works it out while painting, so the whole row must repaint for
        // the ring to move.
        Click += delegate { pick(Col); if (Parent != null) foreach (Control sibling in Parent.Controls) sibling.Invalidate(); };
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias; g.Clear(Theme.Bg);
        // ToArgb is compared because Color equality also compares names and known-colour identity.
        // A named colour and the same value built from ARGB would otherwise not match.
        bool sel = Col.ToArgb() == Theme.Accent.ToArgb();
        // The ring is drawn at the outer edge and the fill is inset 6px, which leaves a background
        // gap between them on the selected swatch.
        if (sel) using (Pen p = new Pen(Col, 2.4f)) g.DrawEllipse(p, 1, 1, Width - 3, Height - 3);
        using (SolidBrush b = new SolidBrush(Col)) g.FillEllipse(b, 6, 6, Width - 12, Height - 12);
    }
}

// ===================================================================================
//  Hero: Optimize header - category chip, gradient title, tweak/space pills.
// ===================================================================================
class Hero : Panel
{
    /// <summary>
    /// Drawn on the first pill as "N tweaks". Setting it does not repaint, so the owner must call
    /// Invalidate.
    /// </summary>
    public int Count;
    /// <summary>
    /// The sentinel "All" changes the title to "All optimizations" and also allows the reclaim
    /// pill.
    /// </summary>
    public string Cat = "All";
    /// <summary>
    /// A negative value hides the reclaim pill, and -1 is the starting state. The pill appears only
    /// for the "All" and "Cleanup" categories.
    /// </summary>
    public long Reclaim = -1;

    public Hero() { Height = 92; DoubleBuffered = true; BackColor = Theme.Bg;
        SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                 ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true); }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias; g.Clear(Theme.Bg);
        CatMeta m = Cats.Get(Cat);
        Draw.ChipV(g, new Rectangle(0, 14, 56, 56), m.Col, Cat);

        // title with a bright highlight
        using (Font tf = new Font("Segoe UI", 18f, FontStyle.Bold))
        {
            string title = Cat == "All" ? "All optimizations" : Cat;
            SizeF sz = g.MeasureString(title, tf);
            // The gradient box is sized from the measured title, so the white-to-grey fade covers
            // the text height. The minimum of 10 keeps the brush rectangle from being empty.
            using (LinearGradientBrush b = new LinearGradientBrush(new RectangleF(70, 14, Math.Max(10, sz.Width), Math.Max(10, sz.Height)),
                       Color.White, Color.FromArgb(168, 180, 198), 90f))
                g.DrawString(title, tf, b, 70, 14);
        }
        using (SolidBrush b = new SolidBrush(Theme.Muted))
        using (Font f = new Font("Segoe UI", 10f)) g.DrawString(m.Desc, f, b, 72, 48);

        // Pills stack from the top right. Each call returns the y for the next pill.
        float y = 14;
        y = Pill(g, Count + " tweaks", m.Col, y);
        if (Reclaim >= 0 && (Cat == "All" || Cat == "Cleanup"))
            Pill(g, "≈ " + Human(Reclaim) + " reclaimable", Theme.Accent, y);
    }
    /// <summary>
    /// Right-aligns a rounded pill whose right edge sits 10px from the panel edge (Width -
    /// textWidth - 34 + textWidth + 24). It returns y + 38: a 30px pill plus an 8px gap.
    /// </summary>
    float Pill(Graphics g, string txt, Color col, float y)
    {
        using (Font f = new Font("Segoe UI", 9f, FontStyle.Bold))
        {
            SizeF sz = g.MeasureString(txt, f);
            RectangleF r = new RectangleF(Width - sz.Width - 34, y, sz.Width + 24, 30);
            using (GraphicsPath p = Draw.Round(r, 15))
            using (SolidBrush b = new SolidBrush(Color.FromArgb(38, col))) g.FillPath(b, p);
            using (SolidBrush b = new SolidBrush(col)) g.DrawString(txt, f, b, r.X + 12, r.Y + 6);
        }
        return y + 38;
    }
    /// <summary>
    /// Values of 1 GiB or more use one decimal of GiB; smaller values use whole MiB. For example,
    /// 1610612736 gives "1.5 GB" and 524288000 gives "500 MB". Anything under half a MiB rounds to
    /// "0 MB".
    /// </summary>
    static string Human(long b) { return b >= 1024L * 1024 * 1024 ? (b / (1024.0 * 1024 * 1024)).ToString("0.0") + " GB"
        : (b / (1024.0 * 1024)).ToString("0") + " MB"; }
}

// ===================================================================================
//  SearchBox: search field with an emoji magnifier drawn inside
// ===================================================================================
class SearchBox : Panel
{
    public TextBox Box;
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    static extern IntPtr SendMessage(IntPtr h, int msg, IntPtr w, string l);
    public SearchBox()
    {
        Height = 42; BackColor = Theme.Bg; DoubleBuffered = true;
        SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                 ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        // The borderless TextBox starts at x=42, leaving room for the magnifier drawn at 10..36.
        // Its background matches the panel fill so it blends into the rounded field.
        Box = new TextBox { BorderStyle = BorderStyle.None, BackColor = Theme.Panel, ForeColor = Theme.Text,
                            Font = new Font("Segoe UI", 10.5f), Location = new Point(42, 11) };
        Controls.Add(Box);
        // The box is stretched to leave an 18px right margin and is re-centred vertically whenever
        // the panel resizes.
        Resize += delegate { Box.Width = Width - 60; Box.Top = (Height - Box.Height) / 2; };
        // Reading Box.Handle forces the native edit control to be created now, so the message has
        // a window to go to.
        SetCue(Box.Handle, "Search optimizations...");
    }
    /// <summary>
    /// With CharSet.Unicode, the string goes to the native control as a UTF-16 pointer. wParam is
    /// passed as 1.
    /// </summary>
    static void SetCue(IntPtr h, string t) { SendMessage(h, 0x1501, new IntPtr(1), t); }
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias; g.Clear(Theme.Bg);
        RectangleF R = new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f);
        using (GraphicsPath p = Draw.Round(R, 10))
        {
            using (SolidBrush b = new SolidBrush(Theme.Panel)) g.FillPath(b, p);
            using (Pen pen = new Pen(Theme.Faint, 1.2f)) g.DrawPath(pen, p);
        }
        Draw.Emoji(g, "🔍", new Rectangle(10, 0, 26, Height), 10);
    }
}

// ===================================================================================
//  FlatBtn: button with hover - solid (gradient) or ghost
// ===================================================================================
class FlatBtn : Button
{
    /// <summary>
    /// When true, the button draws only an outline and text, with a fill on hover only. When false,
    /// it draws a vertical gradient of Fill.
    /// </summary>
    public bool Ghost;
    bool hover;
    public Color Fill = Theme.Accent;
    public FlatBtn()
    {
        FlatStyle = FlatStyle.Flat; FlatAppearance.BorderSize = 0;
        ForeColor = Theme.Bg; Font = new Font("Segoe UI", 10f, FontStyle.Bold); Cursor = Cursors.Hand;
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }
    protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
    protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias;
        // Clearing to the parent's colour makes the corners outside the rounded path blend with
        // whatever the button sits on. Theme.Panel is used only when there is no parent.
        g.Clear(Parent != null ? Parent.BackColor : Theme.Panel);
        RectangleF R = new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f);
        using (GraphicsPath p = Draw.Round(R, 9))
        {
            if (Ghost)
            {
                if (hover) using (SolidBrush b = new SolidBrush(Theme.Card)) g.FillPath(b, p);
                using (Pen pen = new Pen(hover ? Theme.Accent : Theme.Faint, 1.4f)) g.DrawPath(pen, p);
                using (SolidBrush b = new SolidBrush(hover ? Theme.Accent : Theme.Muted)) DrawText(g, b);
            }
            else
            {
                // On hover the gradient goes from a lightened Fill to Fill. At rest it goes from
                // Fill to a slightly darkened Fill, so hovering brightens the top.
                Color c1 = hover ? ControlPaint.Light(Fill, 0.15f) : Fill;
                Color c2 = hover ? Fill : ControlPaint.Dark(Fill, 0.05f);
                using (LinearGradientBrush b = new LinearGradientBrush(Rectangle.Round(R), c1, c2, 90f)) g.FillPath(b, p);
                using (SolidBrush b = new SolidBrush(Theme.Bg)) DrawText(g, b);
            }
        }
    }
    void DrawText(Graphics g, Brush b)
    {
        StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        // Text is centred in the full client rectangle using the button's own Font.
        g.DrawString(Text, Font, b, new RectangleF(0, 0, Width, Height), sf);
    }
}

// ===================================================================================
//  CatBtn: sidebar category button
// ===================================================================================
class CatBtn : Button
{
    /// <summary>
    /// Used both as the visible label and as the key for Cats.Get and Draw.Icon. Text is cleared so
    /// only this painted caption shows.
    /// </summary>
    public string Caption;
    public bool Active;
    /// <summary>
    /// A negative value hides the count badge, and zero or more shows it. The field defaults to 0,
    /// so the badge appears unless the owner sets a negative.
    /// </summary>
    public int Count;
    bool hover;
    public CatBtn(string c)
    {
        Caption = c; Text = ""; Height = 44; FlatStyle = FlatStyle.Flat; FlatAppearance.BorderSize = 0;
        Cursor = Cursors.Hand;
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }
    protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
    protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }
    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics; g.SmoothingMode = SmoothingMode.AntiAlias; g.Clear(Theme.Panel);
        CatMeta m = Cats.Get(Caption);
        RectangleF R = new RectangleF(0.5f, 0.5f, Width - 1.5f, Height - 1.5f);
        if (Active || hover)
            using (GraphicsPath p = Draw.Round(R, 9))
            using (SolidBrush b = new SolidBrush(Active ? Theme.Card : Theme.CardHover)) g.FillPath(b, p);
        // The active entry gets a thin left bar in its category colour, inset 11px from the top
        // and bottom.
        if (Active)
            using (SolidBrush b = new SolidBrush(m.Col))
            using (GraphicsPath p = Draw.Round(new RectangleF(0, 11, 3.5f, Height - 22), 2)) g.FillPath(b, p);
        Draw.Icon(g, Caption, new RectangleF(13, Height / 2 - 11, 22, 22), Active ? m.Col : (hover ? m.Col : Theme.Muted));
        using (SolidBrush b = new SolidBrush(Active ? Theme.Text : (hover ? Theme.Text : Theme.Muted)))
        using (Font f = new Font("Segoe UI", 10f, FontStyle.Bold)) g.DrawString(Caption, f, b, 46, Height / 2 - 10);
        if (Count >= 0)
        {
            string txt = Count.ToString();
            using (Font f = new Font("Segoe UI", 8f, FontStyle.Bold))
            {
                SizeF sz = g.MeasureString(txt, f);
                // The badge is at least 22px wide and otherwise the text width plus 12px of
                // padding. It is right-aligned 12px from the edge.
                float w = Math.Max(22, sz.Width + 12);
                RectangleF r = new RectangleF(Width - w - 12, Height / 2 - 10, w, 20);
                using (GraphicsPath p = Draw.Round(r, 10))
                using (SolidBrush b = new SolidBrush(Active ? Color.FromArgb(50, m.Col) : Theme.Card)) g.FillPath(b, p);
                using (SolidBrush b = new SolidBrush(Active ? m.Col : Theme.Muted))
                { StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center }; g.DrawString(txt, f, b, r, sf); }
            }
        }
    }
}

// ===================================================================================
//  Grip: invisible strip that drags/resizes a borderless window
// ===================================================================================
class Grip : Panel
{
    /// <summary>
    /// A code passed as wParam with the message below. Each Grip instance carries its own, so one
    /// class serves every drag or resize edge.
    /// </summary>
    readonly int ht;
    [DllImport("user32.dll")] static extern bool ReleaseCapture();
    [DllImport("user32.dll")] static extern IntPtr SendMessage(IntPtr h, int msg, IntPtr w, IntPtr l);
    /// <summary>
    /// TabStop is off so keyboard focus never lands on these strips.
    /// </summary>
    public Grip(int htCode, Cursor cur, Color col) { ht = htCode; Cursor = cur; BackColor = col; TabStop = false; }
    protected override void OnMouseDown(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            Form f = FindForm();
            // Acts only on a Normal-state form, so a maximized or minimized window is not dragged.
            // ReleaseCapture drops the capture this panel took on mouse-down before the form is
            // sent the message with this strip's code.
            if (f != null && f.WindowState == FormWindowState.Normal) { ReleaseCapture(); SendMessage(f.Handle, 0xA1, new IntPtr(ht), IntPtr.Zero); }
        }
        base.OnMouseDown(e);
    }
}
