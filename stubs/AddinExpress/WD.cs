// Stand-in for Add-in Express for Office and .NET (namespace AddinExpress.WD): Word task panes, one instance per
// document window, docked (with a header and a close button) in the host window's pane area.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.WD
{
    [Flags]
    public enum ADXWordAllowedDropPositions { Right = 1, Bottom = 2 }
    public enum ADXWordTaskPanePosition { Right, Bottom }

    public delegate void ADXCloseButtonClickEventHandler(object sender, ADXCloseButtonClickEventArgs e);
    public delegate void ADXAfterTaskPaneShowEventHandler(object sender, ADXAfterTaskPaneShowEventArgs e);
    public delegate void ADXAfterTaskPaneHideEventHandler(object sender, ADXAfterTaskPaneHideEventArgs e);
    public class ADXCloseButtonClickEventArgs : EventArgs { }
    public class ADXAfterTaskPaneShowEventArgs : EventArgs { }
    public class ADXAfterTaskPaneHideEventArgs : EventArgs { }

    /// <summary>Base of the add-in's panes: a borderless form that lives inside the pane's frame.</summary>
    public class ADXWordTaskPane : Form
    {
        internal bool PaneVisible;
        internal Action VisibleSet;

        public ADXWordTaskPane()
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
        }

        public event ADXCloseButtonClickEventHandler ADXCloseButtonClick;
        public event ADXAfterTaskPaneShowEventHandler ADXAfterTaskPaneShow;
        public event ADXAfterTaskPaneHideEventHandler ADXAfterTaskPaneHide;

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            PaneVisible = value;
            VisibleSet?.Invoke();
        }

        internal void OnCloseButton() => ADXCloseButtonClick?.Invoke(this, new ADXCloseButtonClickEventArgs());

        internal void OnShownHidden(bool shown)
        {
            if (shown) ADXAfterTaskPaneShow?.Invoke(this, new ADXAfterTaskPaneShowEventArgs());
            else ADXAfterTaskPaneHide?.Invoke(this, new ADXAfterTaskPaneHideEventArgs());
        }
    }

    public class ADXWordTaskPanesCollection : List<ADXWordTaskPanesCollectionItem> { }

    public class ADXWordTaskPanesManager : Component
    {
        internal ADXAddinModule Owner;

        public ADXWordTaskPanesManager(IContainer container) { container.Add(this); }

        public ADXWordTaskPanesCollection Items { get; } = new ADXWordTaskPanesCollection();

        public void SetOwner(ADXAddinModule owner)
        {
            Owner = owner;
            foreach (var item in Items)
                item.Manager = this;
        }

        /// <summary>On a window change: an enabled pane gets its instance for the newly active document; only the active one's panes show.</summary>
        internal void Sync()
        {
            foreach (var item in Items)
            {
                if (item.Enabled && Owner.PaneArea != null && Owner.ActiveWindowKey != null && item.CurrentTaskPaneInstance == null)
                    Owner.Guard(() => item.Create());
                item.Sync();
            }
        }

        internal void DropWindow(object key)
        {
            foreach (var item in Items)
                item.Drop(k => Equals(k, key));
        }

        internal void DisposePanes()
        {
            foreach (var item in Items)
                item.Drop(k => true);
        }
    }

    public class ADXWordTaskPanesCollectionItem : Component
    {
        class Slot { public ADXWordTaskPane Pane; public Panel Frame; public bool Shown; }

        static readonly object NoWindow = new object();
        readonly Dictionary<object, Slot> slots = new Dictionary<object, Slot>();
        bool enabled = true;
        internal ADXWordTaskPanesManager Manager;

        public ADXWordTaskPanesCollectionItem(IContainer container) { container.Add(this); }

        public ADXWordAllowedDropPositions AllowedDropPositions { get; set; }
        public bool AlwaysShowHeader { get; set; }
        public bool CloseButton { get; set; }
        /// <summary>
        /// This value, like AllowedDropPositions, is stored only, and panes cannot be dragged in
        /// this stub. Add-in Express lets the user drag a pane to the allowed drop positions when
        /// this is set.
        /// </summary>
        public bool IsDragDropAllowed { get; set; }
        public ADXWordTaskPanePosition Position { get; set; }
        public object Tag { get; set; }
        public string TaskPaneClassName { get; set; }
        public bool Enabled { get => enabled; set { enabled = value; Sync(); } }

        /// <summary>
        /// Instances are keyed by the active document, so two windows of one document share one
        /// pane instance here. Add-in Express creates one instance per Word window.
        /// </summary>
        object Key => Manager?.Owner?.ActiveWindowKey ?? NoWindow;

        public ADXWordTaskPane CurrentTaskPaneInstance => slots.TryGetValue(Key, out var s) ? s.Pane : null;

        /// <summary>Creates the pane for the active window when it has none, and shows it.</summary>
        public void ShowTaskPane()
        {
            var pane = CurrentTaskPaneInstance ?? Create();
            if (!pane.PaneVisible)
                pane.Show();
            Sync();
        }

        /// <summary>The pane classes are internal to the add-in, so the name is looked up in the owner module's assembly.</summary>
        internal ADXWordTaskPane Create()
        {
            var owner = Manager?.Owner ?? throw new InvalidOperationException("ADXWordTaskPanesManager.SetOwner was not called.");
            var type = owner.GetType().Assembly.GetType(TaskPaneClassName) ?? Type.GetType(TaskPaneClassName)
                ?? throw new TypeLoadException("Task pane class not found: " + TaskPaneClassName);
            var pane = (ADXWordTaskPane)Activator.CreateInstance(type);
            var frame = new Panel { Visible = false, BorderStyle = BorderStyle.FixedSingle };
            if (Position == ADXWordTaskPanePosition.Bottom) { frame.Dock = DockStyle.Bottom; frame.Height = Math.Max(300, Math.Min(pane.Height, 450)); }
            else { frame.Dock = DockStyle.Right; frame.Width = Math.Max(240, Math.Min(pane.Width, 360)); }
            var header = new Panel { Dock = DockStyle.Top, Height = 22, BackColor = SystemColors.ControlLight, Visible = AlwaysShowHeader || CloseButton };
            var title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Text = pane.Text };
            var close = new Button { Dock = DockStyle.Right, Width = 22, Text = "✕", FlatStyle = FlatStyle.Flat, Visible = CloseButton };
            close.FlatAppearance.BorderSize = 0;
            close.Click += (s, e) =>
            {
                owner.Guard(pane.OnCloseButton);
                if (pane.PaneVisible) pane.Visible = false;
            };
            pane.TextChanged += (s, e) => title.Text = pane.Text;
            header.Controls.Add(title);
            header.Controls.Add(close);
            pane.Dock = DockStyle.Fill;
            frame.Controls.Add(pane);
            frame.Controls.Add(header);
            owner.PaneArea?.Controls.Add(frame);
            // Right panes take the whole height, bottom panes the width left of them, as in Word.
            if (Position == ADXWordTaskPanePosition.Right) frame.SendToBack();
            else if (owner.PaneArea != null)
                foreach (Control c in owner.PaneArea.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Right).ToList())
                    c.SendToBack();
            slots[Key] = new Slot { Pane = pane, Frame = frame };
            pane.VisibleSet = Sync;
            pane.Show();
            return pane;
        }

        /// <summary>A pane's frame shows while the item is enabled, the pane itself is visible and its window is the active one.</summary>
        internal void Sync()
        {
            var key = Key;
            foreach (var kv in slots)
            {
                var s = kv.Value;
                bool show = enabled && s.Pane.PaneVisible && Equals(kv.Key, key);
                if (s.Shown == show) continue;
                s.Shown = show;
                s.Frame.Visible = show;
                s.Pane.OnShownHidden(show);
            }
        }

        internal void Drop(Func<object, bool> which)
        {
            foreach (var k in slots.Keys.Where(which).ToList())
            {
                slots[k].Frame.Dispose();
                slots.Remove(k);
            }
        }
    }
}
