// Stand-in for Add-in Express for Office and .NET (namespace AddinExpress.MSO): the add-in module and its life cycle,
// the ribbon components (drawn here as WinForms controls in the host's ribbon area) and Word's application events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.WD;

namespace AddinExpress.MSO
{
    public enum ADXRibbons { msrWordDocument = 1 }
    public enum ADXRibbonXControlSize { RibbonControlSizeRegular, RibbonControlSizeLarge }
    public enum ADXOfficeHostApp { ohaWord = 1 }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);
    public delegate void ADXTaskPaneAfterCreate_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control);

    public class ADXErrorEventArgs : EventArgs { }

    public class ADXHostBeforeActionEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Office custom task panes: only the type of OnTaskPaneAfterCreate's argument; Word panes are in AddinExpress.WD.</summary>
    public class ADXTaskPane : Component
    {
        public class ADXCustomTaskPaneInstance { }
    }

    public interface IRibbonControl
    {
        string Id { get; }
    }

    public interface IADXRibbonComponent
    {
        bool Enabled { get; set; }
        string Text { get; set; }
    }

    /// <summary>Add-in module: created by the host, which then calls ConnectToHost / the Raise* methods / DisconnectFromHost as Office would.</summary>
    public class ADXAddinModule : Component
    {
        static ADXAddinModule current;
        TabControl ribbon;
        internal Control PaneArea;

        public ADXAddinModule() { current = this; }

        public static ADXAddinModule CurrentInstance => current;
        public ADXOfficeHostApp SupportedApps { get; set; }
        public object HostApplication { get; private set; }
        public int HostMajorVersion { get; private set; }

        public event ADXEvents_EventHandler AddinInitialize, AddinStartupComplete, AddinFinalize;
        public event ADXError_EventHandler OnError;
        public event ADXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate;

        public virtual IContainer GetContainer() => Container;

        /// <summary>COM registration is the installer's business under Office; nothing is registered here.</summary>
        public static void ADXRegister(Type t) { }
        public static void ADXUnregister(Type t) { }

        IEnumerable<T> Parts<T>() => GetContainer()?.Components.OfType<T>() ?? Enumerable.Empty<T>();

        /// <summary>Loads the add-in into the host: AddinInitialize, the ribbon tabs drawn into ribbonArea, AddinStartupComplete.</summary>
        public void ConnectToHost(object hostApplication, int hostMajorVersion, Control ribbonArea, Control paneArea)
        {
            HostApplication = hostApplication;
            HostMajorVersion = hostMajorVersion;
            PaneArea = paneArea;
            Guard(() => AddinInitialize?.Invoke(this, EventArgs.Empty));
            ribbon = new TabControl { Dock = DockStyle.Fill };
            // Every ADXRibbonTab in the container is drawn here, whatever its Ribbons value.
            // Add-in Express shows a tab only in the ribbons that value names.
            foreach (var tab in Parts<ADXRibbonTab>())
                ribbon.TabPages.Add((TabPage)tab.Render(this));
            ribbonArea.Controls.Add(ribbon);
            Guard(() => AddinStartupComplete?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>Unloads the add-in: AddinFinalize, then the ribbon and the panes are removed.</summary>
        public void DisconnectFromHost()
        {
            Guard(() => AddinFinalize?.Invoke(this, EventArgs.Empty));
            UninstallControls();
            HostApplication = null;
        }

        public virtual void UninstallControls()
        {
            ribbon?.Dispose();
            ribbon = null;
            foreach (var m in Parts<ADXWordTaskPanesManager>())
                m.DisposePanes();
        }

        public void RaiseDocumentOpen(object document)
        {
            SyncPanes();
            foreach (var ev in Parts<ADXWordAppEvents>())
                Guard(() => ev.OnOpen(document));
        }

        public void RaiseDocumentChange()
        {
            SyncPanes();
            foreach (var ev in Parts<ADXWordAppEvents>())
                Guard(ev.OnChange);
        }

        public void RaiseWindowSelectionChange(object selection)
        {
            foreach (var ev in Parts<ADXWordAppEvents>())
                Guard(() => ev.OnSelection(selection));
        }

        /// <summary>Returns false when a handler cancels the close; otherwise the document's panes are dropped.</summary>
        public bool RaiseDocumentBeforeClose(object document)
        {
            SyncPanes();
            var e = new ADXHostBeforeActionEventArgs();
            foreach (var ev in Parts<ADXWordAppEvents>())
                Guard(() => ev.OnBeforeClose(e));
            if (!e.Cancel)
                foreach (var m in Parts<ADXWordTaskPanesManager>())
                    m.DropWindow(document);
            return !e.Cancel;
        }

        void SyncPanes()
        {
            foreach (var m in Parts<ADXWordTaskPanesManager>())
                m.Sync();
        }

        /// <summary>The document whose window is active: Word panes exist once per document window.</summary>
        internal object ActiveWindowKey
        {
            get
            {
                try { return (HostApplication as Microsoft.Office.Interop.Word._Application)?.ActiveDocument; }
                catch { return null; }
            }
        }

        /// <summary>An exception out of the add-in's handlers goes to OnError, then it is shown as Office shows it.</summary>
        internal void Guard(Action a)
        {
            try { a(); }
            catch (Exception ex)
            {
                // Here the arguments carry nothing, so a handler can neither read the exception
                // nor mark it handled, and the message box always follows. In Add-in Express the
                // arguments hold the exception and a Handled flag that suppresses the message.
                OnError?.Invoke(new ADXErrorEventArgs());
                MessageBox.Show(ex.ToString(), "Add-in Express", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    public class ADXWordAppEvents : Component
    {
        public ADXWordAppEvents(IContainer container) { container.Add(this); }
        public event ADXHostBeforeAction_EventHandler DocumentBeforeClose;
        public event EventHandler DocumentChange;
        public event ADXHostActiveObject_EventHandler DocumentOpen, WindowSelectionChange;
        internal void OnBeforeClose(ADXHostBeforeActionEventArgs e) => DocumentBeforeClose?.Invoke(this, e);
        internal void OnChange() => DocumentChange?.Invoke(this, EventArgs.Empty);
        internal void OnOpen(object document) => DocumentOpen?.Invoke(this, document);
        internal void OnSelection(object selection) => WindowSelectionChange?.Invoke(this, selection);
    }

    /// <summary>Children of a tab, group, split button or menu, in the order they are drawn.</summary>
    public class ADXRibbonControls : List<ADXRibbonComponent> { }

    /// <summary>Common part of the ribbon components; each one draws itself as a WinForms control and redraws at once when changed.</summary>
    public abstract class ADXRibbonComponent : Component, IADXRibbonComponent, IRibbonControl
    {
        string caption = "", text = "";
        bool enabled = true, showCaption = true;
        int image = -1;
        internal Control View;
        internal ADXAddinModule Module;

        protected ADXRibbonComponent(IContainer container) { container.Add(this); }

        public string Id { get; set; }
        public ADXRibbons Ribbons { get; set; }
        /// <summary>
        /// This value is stored and never applied: the picture is drawn just as the image list
        /// holds it. Add-in Express makes pixels of this color transparent.
        /// </summary>
        public Color ImageTransparentColor { get; set; }
        public object Tag { get; set; }
        public ImageList ImageList { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public ADXRibbonControls Controls { get; } = new ADXRibbonControls();
        public string Caption { get => caption; set { caption = value ?? ""; Update(); } }
        public string Text { get => text; set { text = value ?? ""; Update(); } }
        public bool Enabled { get => enabled; set { enabled = value; Update(); } }
        public bool ShowCaption { get => showCaption; set { showCaption = value; Update(); } }
        public int Image { get => image; set { image = value; Update(); } }

        internal Image Picture => ImageList != null && image >= 0 && image < ImageList.Images.Count ? ImageList.Images[image] : null;

        internal Control Render(ADXAddinModule module)
        {
            Module = module;
            View = Build();
            View.Tag = this;
            Update();
            return View;
        }

        protected abstract Control Build();
        protected virtual void Apply() { View.Enabled = enabled; }
        void Update() { if (View != null && !View.IsDisposed) Apply(); }

        /// <summary>Runs a click handler the way Office does: sender and control are the component itself.</summary>
        internal void Fire(ADXRibbonOnAction_EventHandler h)
        {
            if (h != null && enabled)
                Module.Guard(() => h(this, this, false));
        }

        internal static readonly ToolTip Tips = new ToolTip();
        internal static readonly Font RibbonFont = new Font(SystemFonts.DefaultFont.FontFamily, 7.5f);

        internal static Button LargeButton(ADXRibbonComponent c, EventHandler click)
        {
            var b = new Button { FlatStyle = FlatStyle.Flat, TextImageRelation = TextImageRelation.ImageAboveText, ImageAlign = ContentAlignment.TopCenter, TextAlign = ContentAlignment.BottomCenter, Margin = new Padding(1) };
            b.FlatAppearance.BorderSize = 0;
            int w = TextRenderer.MeasureText(c.Caption.Split(' ').OrderByDescending(s => s.Length).FirstOrDefault() ?? "", RibbonFont, System.Drawing.Size.Empty, TextFormatFlags.NoPadding).Width + 12;
            b.Size = c.Size == ADXRibbonXControlSize.RibbonControlSizeLarge ? new System.Drawing.Size(Math.Max(46, w), 76) : new System.Drawing.Size(Math.Max(46, w) + 40, 24);
            if (c.Size != ADXRibbonXControlSize.RibbonControlSizeLarge) { b.TextImageRelation = TextImageRelation.ImageBeforeText; b.TextAlign = b.ImageAlign = ContentAlignment.MiddleLeft; }
            b.Click += click;
            return b;
        }
    }

    public class ADXRibbonTab : ADXRibbonComponent
    {
        public ADXRibbonTab(IContainer container) : base(container) { }

        protected override Control Build()
        {
            var page = new TabPage { BackColor = SystemColors.Control, Font = RibbonFont };
            var row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
            foreach (var c in Controls)
                row.Controls.Add(c.Render(Module));
            page.Controls.Add(row);
            return page;
        }

        protected override void Apply() { View.Text = Caption; }
    }

    public class ADXRibbonGroup : ADXRibbonComponent
    {
        Label label;
        public ADXRibbonGroup(IContainer container) : base(container) { }

        /// <summary>Large controls and separators take a full column; edit boxes and regular buttons stack three to a column.</summary>
        protected override Control Build()
        {
            var p = new Panel { Height = 98, Margin = new Padding(0, 0, 2, 0) };
            int x = 3, y = 0, colW = 0;
            foreach (var c in Controls.Where(c => !(c is ADXRibbonDialogBoxLauncher)))
            {
                var v = c.Render(Module);
                bool full = v.Height > 30;
                if (full || y + v.Height > 78) { x += colW; y = 0; colW = 0; }
                v.Location = new Point(x, y);
                p.Controls.Add(v);
                colW = Math.Max(colW, v.Width + 2);
                y = full ? 78 : y + v.Height + 2;
            }
            p.Width = Math.Max(x + colW + 8, 60);
            label = new Label { Dock = DockStyle.Bottom, Height = 16, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.ControlDarkDark };
            p.Controls.Add(label);
            foreach (var l in Controls.OfType<ADXRibbonDialogBoxLauncher>())
            {
                var v = l.Render(Module);
                p.Controls.Add(v);
                v.Location = new Point(p.Width - v.Width - 6, p.Height - v.Height);
                v.BringToFront();
            }
            p.Paint += (s, e) => e.Graphics.DrawLine(SystemPens.ControlDark, p.Width - 1, 4, p.Width - 1, p.Height - 4);
            return p;
        }

        protected override void Apply() { base.Apply(); label.Text = Caption; }
    }

    public class ADXRibbonButton : ADXRibbonComponent
    {
        public ADXRibbonButton(IContainer container) : base(container) { }
        public event ADXRibbonOnAction_EventHandler OnClick;

        internal void Click() => Fire(OnClick);
        protected override Control Build() => LargeButton(this, (s, e) => Click());

        protected override void Apply()
        {
            base.Apply();
            View.Text = ShowCaption ? Caption : "";
            Tips.SetToolTip(View, Caption);
            ((Button)View).Image = Picture;
        }
    }

    public class ADXRibbonSeparator : ADXRibbonComponent
    {
        public ADXRibbonSeparator(IContainer container) : base(container) { }

        protected override Control Build()
        {
            var p = new Panel { Size = new System.Drawing.Size(5, 76) };
            p.Paint += (s, e) => e.Graphics.DrawLine(SystemPens.ControlDark, 2, 4, 2, 72);
            return p;
        }
    }

    public class ADXRibbonDialogBoxLauncher : ADXRibbonComponent
    {
        public ADXRibbonDialogBoxLauncher(IContainer container) : base(container) { }
        public event ADXRibbonOnAction_EventHandler OnAction;

        protected override Control Build()
        {
            var b = new Button { Text = "↘", FlatStyle = FlatStyle.Flat, Size = new System.Drawing.Size(16, 16), Font = new Font(FontFamily.GenericSansSerif, 6f), Padding = Padding.Empty };
            b.FlatAppearance.BorderSize = 0;
            b.Click += (s, e) => Fire(OnAction);
            return b;
        }
    }

    /// <summary>Edit box: caption and read-only text, as the add-in uses it to show values.</summary>
    public class ADXRibbonEditBox : ADXRibbonComponent
    {
        Label label;
        TextBox box;
        public ADXRibbonEditBox(IContainer container) : base(container) { }

        protected override Control Build()
        {
            var p = new Panel { Size = new System.Drawing.Size(146, 24) };
            label = new Label { Location = new Point(0, 4), AutoSize = true };
            box = new TextBox { ReadOnly = true, Bounds = new Rectangle(48, 1, 96, 22) };
            p.Controls.Add(label);
            p.Controls.Add(box);
            return p;
        }

        protected override void Apply()
        {
            label.Text = Caption;
            label.Enabled = box.Enabled = Enabled;
            box.Text = Text;
        }
    }

    /// <summary>Split button: the upper part clicks the button, the lower part opens its menu.</summary>
    public class ADXRibbonSplitButton : ADXRibbonComponent
    {
        Button top, bottom;
        public ADXRibbonSplitButton(IContainer container) : base(container) { }
        public event ADXRibbonOnAction_EventHandler OnClick;

        protected override Control Build()
        {
            // The split button is always drawn large, at 72 by 76, whatever Size says. Office
            // draws a regular-size split button as one small row.
            var p = new Panel { Size = new System.Drawing.Size(72, 76) };
            top = new Button { FlatStyle = FlatStyle.Flat, Bounds = new Rectangle(0, 0, 72, 40) };
            bottom = new Button { FlatStyle = FlatStyle.Flat, Bounds = new Rectangle(0, 40, 72, 36), TextAlign = ContentAlignment.TopCenter, Padding = Padding.Empty };
            top.FlatAppearance.BorderSize = bottom.FlatAppearance.BorderSize = 0;
            top.Click += (s, e) => Fire(OnClick);
            bottom.Click += (s, e) =>
            {
                var menu = new ContextMenuStrip();
                foreach (var m in Controls.OfType<ADXRibbonMenu>())
                    m.Fill(menu.Items, Module);
                menu.Show(bottom, new Point(0, bottom.Height));
            };
            p.Controls.Add(top);
            p.Controls.Add(bottom);
            return p;
        }

        protected override void Apply()
        {
            top.Enabled = bottom.Enabled = Enabled;
            top.Image = Picture;
            bottom.Text = Caption + " ▾";
        }
    }

    /// <summary>Menu: its buttons become the items of the drop-down that shows it.</summary>
    public class ADXRibbonMenu : ADXRibbonComponent
    {
        public ADXRibbonMenu(IContainer container) : base(container) { }

        protected override Control Build() => new Label();

        internal void Fill(ToolStripItemCollection items, ADXAddinModule module)
        {
            // Only ADXRibbonButton children become menu items here, and any other child is
            // skipped. Office ribbon menus also hold separators, check boxes and toggle buttons.
            foreach (var b in Controls.OfType<ADXRibbonButton>())
            {
                b.Module = module;
                var item = new ToolStripMenuItem(b.Caption, b.Picture, (s, e) => b.Click()) { Enabled = b.Enabled && Enabled, Tag = b };
                items.Add(item);
            }
        }
    }
}
