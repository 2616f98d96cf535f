// Stand-in for Microsoft Word's program window (Word's own part toward the add-in): opens the .docx files named on
// the command line in the Word stand-in, loads ZenraVik.AddinModule through the Add-in Express stand-in, shows the
// add-in's ribbon tab, the active document's text and the task panes, and raises the events Word raises.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // Word shows an exception that an add-in's window leaves unhandled, and goes on.
            System.Windows.Forms.Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.Message, "Word", MessageBoxButtons.OK, MessageBoxIcon.Error);
            System.Windows.Forms.Application.Run(new HostForm(args));
        }
    }

    public class HostForm : Form
    {
        readonly Word.ApplicationClass word = new Word.ApplicationClass();
        readonly ZenraVik.AddinModule module;
        readonly string[] files;
        readonly Panel ribbonArea = new Panel { Dock = DockStyle.Top, Height = 148 };
        readonly Panel paneArea = new Panel { Dock = DockStyle.Fill };
        readonly TextBox view = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, HideSelection = false, BackColor = Color.White };
        readonly ToolStripMenuItem windowMenu = new ToolStripMenuItem("&Window");
        readonly List<int> map = new List<int>();
        readonly List<byte[]> pics = new List<byte[]>();
        readonly FlowLayoutPanel pictures = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 0, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.White };
        bool redrawPending;

        public HostForm(string[] files)
        {
            this.files = files;
            Text = "Word";
            var screen = Screen.PrimaryScreen.WorkingArea;
            Size = new Size(Math.Min(1280, screen.Width), Math.Min(860, screen.Height));
            var menu = new MenuStrip();
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Open...", null, (s, e) => OpenDialog());
            file.DropDownItems.Add("&Close", null, (s, e) => CloseActive());
            file.DropDownItems.Add("E&xit", null, (s, e) => Close());
            windowMenu.DropDownOpening += (s, e) => FillWindowMenu();
            menu.Items.Add(file);
            menu.Items.Add(windowMenu);
            paneArea.Controls.Add(view);
            paneArea.Controls.Add(pictures);
            Controls.Add(paneArea);
            Controls.Add(ribbonArea);
            Controls.Add(menu);
            MainMenuStrip = menu;
            view.MouseUp += (s, e) => SelectionMoved();
            view.KeyUp += (s, e) => SelectionMoved();
            word.Changed += (s, e) =>
            {
                if (redrawPending || !IsHandleCreated) return;
                redrawPending = true;
                BeginInvoke((Action)(() => { redrawPending = false; ShowDocument(); }));
            };
            Activated += (s, e) => ShowDocument();
            module = new ZenraVik.AddinModule();
            module.ConnectToHost(word, int.Parse(word.Version.Split('.')[0]), ribbonArea, paneArea);
        }

        public Word.ApplicationClass Word => word;
        public ZenraVik.AddinModule Module => module;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            foreach (var f in files)
                Open(f);
            if (word.Documents.Count == 0)
            {
                word.Documents.Add();
                Activate(word.ActiveDocument);
            }
        }

        public void Open(string path)
        {
            Word.Document doc;
            try { doc = word.Documents.Open(System.IO.Path.GetFullPath(path)); }
            catch (Exception ex) { MessageBox.Show(this, ex.Message, "Word", MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
            module.RaiseDocumentOpen(doc);
            Activate(doc);
        }

        public void Activate(Word.Document doc)
        {
            doc.Activate();
            module.RaiseDocumentChange();
            ShowDocument();
        }

        Word.Document Active => word.Documents.Count > 0 ? word.ActiveDocument : null;

        void OpenDialog()
        {
            using (var dlg = new OpenFileDialog { Filter = "Word (*.docx)|*.docx|*.*|*.*", Multiselect = true })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    foreach (var f in dlg.FileNames)
                        Open(f);
        }

        /// <summary>File > Close: DocumentBeforeClose (a handler may cancel), then the next document becomes the active one.</summary>
        public void CloseActive()
        {
            var doc = Active;
            if (doc == null || !module.RaiseDocumentBeforeClose(doc))
                return;
            doc.Close();
            if (word.Documents.Count > 0)
                word.Documents[word.Documents.Count].Activate();
            module.RaiseDocumentChange();
            ShowDocument();
        }

        void FillWindowMenu()
        {
            windowMenu.DropDownItems.Clear();
            var active = Active;
            int i = 1;
            foreach (Word.Document d in word.Documents)
            {
                var doc = d;
                var item = new ToolStripMenuItem(i++ + " " + doc.Name) { Checked = doc == active };
                item.Click += (s, e) => { if (doc != Active) Activate(doc); };
                windowMenu.DropDownItems.Add(item);
            }
        }

        /// <summary>Word closes its documents first (DocumentBeforeClose for each), then unloads the add-in (AddinFinalize).</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            foreach (var doc in word.Documents.Cast<Word.Document>().ToList())
            {
                doc.Activate();
                if (!module.RaiseDocumentBeforeClose(doc)) { e.Cancel = true; return; }
                doc.Close();
            }
            module.DisconnectFromHost();
        }

        /// <summary>Each section's headers, body and footers; a table cell ends with "\r\a", a row with one more.</summary>
        void ShowDocument()
        {
            var doc = Active;
            var sb = new StringBuilder();
            map.Clear();
            pics.Clear();
            if (doc != null)
                foreach (Word.Section sec in doc.Sections)
                {
                    Stories(sb, sec.Headers, "Header", sec.Index);
                    Append(sb, sec.Range, true);
                    Stories(sb, sec.Footers, "Footer", sec.Index);
                }
            Text = (doc?.Name ?? "") + " - Word";
            string text = sb.ToString();
            if (view.Text != text)
            {
                view.Select(0, 0); // Mono's TextBox fails when the old selection reaches past the new text
                view.Text = text;
            }
            ShowPictures();
            if (doc == null) return;
            var sel = word.Selection;
            int a = map.FindIndex(p => p >= sel.Start), b = map.FindLastIndex(p => p >= 0 && p < sel.End);
            if (a >= 0 && (view.SelectionStart != a || view.SelectionLength != Math.Max(0, b + 1 - a)))
                view.Select(a, Math.Max(0, b + 1 - a));
        }

        void Stories(StringBuilder sb, Word.HeadersFooters hfs, string kind, int section)
        {
            foreach (Word.WdHeaderFooterIndex i in Enum.GetValues(typeof(Word.WdHeaderFooterIndex)))
            {
                var range = hfs[i].Range;
                if (string.IsNullOrEmpty(range.Text?.Trim('\r')))
                    continue;
                Put(sb, "─── " + kind + " " + i.ToString().Replace("wdHeaderFooter", "") + " (section " + section + ") ───\n", -1);
                Append(sb, range, false);
            }
        }

        /// <summary>Cells are separated by " │ " and rows end the line; the cell counts of the range's tables tell a row's end mark from a cell's.</summary>
        void Append(StringBuilder sb, Word.Range range, bool body)
        {
            string text = range.Text ?? "";
            int[] at = body ? word.TextPositions(range) : null;
            pics.AddRange(word.Pictures(range));
            int left = -1;
            var rows = new Queue<int>();
            foreach (Word.Table t in range.Tables)
                foreach (Word.Row r in t.Rows)
                    rows.Enqueue(r.Cells.Count);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                int pos = body ? at[i] : -1;
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\a')
                {
                    if (left < 0) left = rows.Count > 0 ? rows.Dequeue() : int.MaxValue;
                    Put(sb, left == 0 ? "\n" : " │ ", pos);
                    left = left == 0 ? -1 : left - 1;
                    i++;
                }
                else if (c == '\r' || c == '\v' || c == '\f') Put(sb, "\n", pos);
                else if (c == '\t' || c >= ' ') Put(sb, c.ToString(), pos);
            }
            if (sb.Length > 0 && sb[sb.Length - 1] != '\n')
                Put(sb, "\n", -1);
        }

        /// <summary>The document's inline pictures (each '/' of the text), in order, at most 200 px wide.</summary>
        void ShowPictures()
        {
            if (pictures.Controls.Cast<Control>().Select(c => c.Tag).SequenceEqual(pics)) return;
            pictures.Controls.Clear();
            foreach (var b in pics)
            {
                var img = Image.FromStream(new System.IO.MemoryStream(b));
                int w = Math.Min(200, img.Width);
                pictures.Controls.Add(new PictureBox { Image = img, Tag = b, SizeMode = PictureBoxSizeMode.Zoom, Width = w, Height = img.Height * w / img.Width, BorderStyle = BorderStyle.FixedSingle });
            }
            pictures.Width = pics.Count == 0 ? 0 : 230;
        }

        void Put(StringBuilder sb, string s, int pos)
        {
            sb.Append(s);
            map.AddRange(Enumerable.Repeat(pos, s.Length));
        }

        /// <summary>A click or a key in the body text moves Word's selection; WindowSelectionChange follows when it moved.</summary>
        void SelectionMoved()
        {
            int a = view.SelectionStart, n = view.SelectionLength;
            // Only a caret that lands on body text moves Word's selection and raises
            // WindowSelectionChange; a caret in a header, footer or divider line maps to -1 and is
            // ignored, whereas Word also raises WindowSelectionChange when the selection moves
            // within headers and footers.
            if (Active == null || a >= map.Count || map[a] < 0)
                return;
            int start = map[a], end = n > 0 && a + n - 1 < map.Count && map[a + n - 1] >= 0 ? map[a + n - 1] + 1 : start;
            var sel = word.Selection;
            if (sel.Start == start && sel.End == end)
                return;
            sel.SetRange(start, end);
            module.RaiseWindowSelectionChange(sel);
        }
    }
}
