using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Astrix;

// ===================================================================================
//  Example: a borderless window that hosts every control and prints what they do
// ===================================================================================
static class Program
{
    [STAThread]
    static void Main()
    {
        Opt[] opts =
        {
            new Opt { Title = "Clear temporary files", Desc = "Removes files apps left in the temp folders.", Category = "Cleanup", DefaultOn = true },
            new Opt { Title = "Empty the thumbnail cache", Desc = "Thumbnails are rebuilt when folders are opened.", Category = "Cleanup", Tier = 1 },
            new Opt { Title = "Turn off telemetry", Desc = "Stops usage data from being sent.", Category = "Privacy", NeedsReboot = true },
            new Opt { Title = "Reset the advertising ID", Desc = "Apps can no longer link ads to you.", Category = "Privacy", Tier = 2 },
            new Opt { Title = "Faster start-up", Desc = "Delays apps that start with the system.", Category = "Performance" },
        };
        Form form = new Form { FormBorderStyle = FormBorderStyle.None, BackColor = Theme.Bg, ClientSize = new Size(1000, 840),
                               StartPosition = FormStartPosition.CenterScreen, Text = "Tweaks" };
        FlowLayoutPanel main = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false,
                                                     AutoScroll = true, Padding = new Padding(24, 10, 24, 10) };
        FlowLayoutPanel side = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 220, BackColor = Theme.Panel,
                                                     FlowDirection = FlowDirection.TopDown, Padding = new Padding(10, 20, 10, 10) };
        form.Controls.Add(main); form.Controls.Add(side);
        form.Controls.Add(new Grip(2, Cursors.SizeAll, Theme.Bg) { Dock = DockStyle.Top, Height = 24 });              // HTCAPTION
        Grip corner = new Grip(17, Cursors.SizeNWSE, Theme.Faint) { Size = new Size(14, 14),                             // HTBOTTOMRIGHT
                                                                     Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        corner.Location = new Point(form.ClientSize.Width - 14, form.ClientSize.Height - 14);
        form.Controls.Add(corner); corner.BringToFront();

        Hero hero = new Hero { Width = 720, Count = opts.Length, Reclaim = 734003200 };
        main.Controls.Add(hero);
        main.Controls.Add(new SearchBox { Width = 720, Margin = new Padding(0, 0, 0, 14) });

        List<CatBtn> cats = new List<CatBtn>();
        foreach (string c in new[] { "All" }.Concat(opts.Select(o => o.Category).Distinct()))
        {
            CatBtn b = new CatBtn(c) { Width = 200, Active = c == "All", Count = c == "All" ? opts.Length : opts.Count(o => o.Category == c) };
            b.Click += delegate
            {
                foreach (CatBtn other in cats) { other.Active = other == b; other.Invalidate(); }
                hero.Cat = b.Caption; hero.Count = b.Count; hero.Invalidate();
                Console.WriteLine("category chosen: " + b.Caption + " (" + b.Count + " tweaks)");
            };
            cats.Add(b); side.Controls.Add(b);
        }

        // There is no paid plan here, so every tweak above the free tier is locked.
        foreach (Opt o in opts)
        {
            Card card = new Card(o) { Width = 720, Locked = o.Tier > 0 };
            card.Toggled += delegate { Console.WriteLine("card toggled: " + o.Title + " = " + card.Checked); };
            card.LockedClick += delegate { Console.WriteLine("locked card clicked: " + o.Title + " (tier " + o.Tier + ")"); };
            main.Controls.Add(card);
        }

        SettingToggle setting = new SettingToggle("Create a restore point", "Before any tweak is applied.", true) { Width = 720 };
        setting.Toggled += delegate { Console.WriteLine("setting toggled: Create a restore point = " + setting.Checked); };
        main.Controls.Add(setting);

        FlowLayoutPanel swatches = new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0, 4, 0, 14) };
        foreach (Color c in new[] { Theme.Accent, Color.FromArgb(96, 140, 255), Color.FromArgb(180, 120, 255), Color.FromArgb(255, 140, 90) })
            swatches.Controls.Add(new SwatchBtn(c, picked =>
            {
                Theme.Accent = picked; form.Invalidate(true);
                Console.WriteLine("swatch picked: #" + (picked.ToArgb() & 0xFFFFFF).ToString("X6"));
            }));
        main.Controls.Add(swatches);

        FlatBtn apply = new FlatBtn { Text = "Apply", Width = 140, Height = 40 };
        FlatBtn close = new FlatBtn { Text = "Close", Width = 140, Height = 40, Ghost = true };
        apply.Click += delegate { Console.WriteLine("button clicked: Apply"); };
        close.Click += delegate { Console.WriteLine("button clicked: Close"); form.Close(); };
        FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
        buttons.Controls.Add(apply); buttons.Controls.Add(close);
        main.Controls.Add(buttons);

        Application.Run(form);
    }
}
