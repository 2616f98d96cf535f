/*
 * Lays out the pane as a horizontal split. The top half holds the highlight panel, docked at the
 * top, over the tree. The bottom half holds the property grid. Panel2 is fixed, so resizing the
 * pane changes only the tree's half. The tree's event handlers are also wired here.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenraVik
{
	partial class WordPanel
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
        public TreeView vtDallara;
        private SplitContainer splitContainer1;
        private ImageList ilArbol;
        private PropertyGrid propGrid;
        /// <summary>
        /// Image order must match the state indexes DrawNode sets, 0 to 4: ok, help, error, trash,
        /// falta.
        /// </summary>
        private ImageList ilEstado;
        private Panel pnlTextoDestacado;
        private Label lblTituloTextoDestacado;
        private TextBox txtTextoDestacado;
        int[] Alturas = new int[2];

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WordPanel));
            this.vtDallara = new System.Windows.Forms.TreeView();
            this.ilArbol = new System.Windows.Forms.ImageList(this.components);
            this.ilEstado = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlTextoDestacado = new System.Windows.Forms.Panel();
            this.txtTextoDestacado = new System.Windows.Forms.TextBox();
            this.lblTituloTextoDestacado = new System.Windows.Forms.Label();
            this.propGrid = new System.Windows.Forms.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlTextoDestacado.SuspendLayout();
            this.SuspendLayout();
            // 
            // vtDallara
            // 
            this.vtDallara.AllowDrop = true;
            this.vtDallara.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vtDallara.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.vtDallara.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vtDallara.HideSelection = false;
            this.vtDallara.ImageIndex = 0;
            this.vtDallara.ImageList = this.ilArbol;
            this.vtDallara.Location = new System.Drawing.Point(0, 70);
            this.vtDallara.Name = "vtDallara";
            this.vtDallara.SelectedImageIndex = 0;
            this.vtDallara.ShowNodeToolTips = true;
            this.vtDallara.Size = new System.Drawing.Size(304, 264);
            this.vtDallara.StateImageList = this.ilEstado;
            this.vtDallara.TabIndex = 0;
            this.vtDallara.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.vtDallara_DrawNode);
            this.vtDallara.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.vtDallara_ItemDrag);
            this.vtDallara.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.vtDallara_AfterSelect);
            this.vtDallara.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.vtDallara_NodeMouseClick);
            this.vtDallara.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.vtDallara_NodeMouseDoubleClick);
            this.vtDallara.DragDrop += new System.Windows.Forms.DragEventHandler(this.vtDallara_DragDrop);
            this.vtDallara.DragEnter += new System.Windows.Forms.DragEventHandler(this.vtDallara_DragEnter);
            this.vtDallara.DragOver += new System.Windows.Forms.DragEventHandler(this.vtDallara_DragOver);
            // 
            // ilArbol
            // 
            this.ilArbol.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilArbol.ImageStream")));
            this.ilArbol.TransparentColor = System.Drawing.Color.Transparent;
            this.ilArbol.Images.SetKeyName(0, "sphere_16.png");
            this.ilArbol.Images.SetKeyName(1, "calculator.png");
            this.ilArbol.Images.SetKeyName(2, "calendar-day.png");
            this.ilArbol.Images.SetKeyName(3, "interruptor.png");
            this.ilArbol.Images.SetKeyName(4, "alarm-clock.png");
            this.ilArbol.Images.SetKeyName(5, "contract_16.png");
            this.ilArbol.Images.SetKeyName(6, "edit.png");
            this.ilArbol.Images.SetKeyName(7, "history_16.png");
            this.ilArbol.Images.SetKeyName(8, "text_list_bullets.png");
            this.ilArbol.Images.SetKeyName(9, "money_euro.png");
            this.ilArbol.Images.SetKeyName(10, "world_16.png");
            this.ilArbol.Images.SetKeyName(11, "attach_16.png");
            this.ilArbol.Images.SetKeyName(12, "arrow-090.png");
            this.ilArbol.Images.SetKeyName(13, "arrow-270.png");
            this.ilArbol.Images.SetKeyName(14, "blackboard_16.png");
            this.ilArbol.Images.SetKeyName(15, "abacus_16.png");
            this.ilArbol.Images.SetKeyName(16, "folder_16.png");
            this.ilArbol.Images.SetKeyName(17, "admissions_16.png");
            this.ilArbol.Images.SetKeyName(18, "documents_16.png");
            this.ilArbol.Images.SetKeyName(19, "blacklist_16.png");
            this.ilArbol.Images.SetKeyName(20, "3D_16.png");
            // 
            // ilEstado
            // 
            this.ilEstado.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilEstado.ImageStream")));
            this.ilEstado.TransparentColor = System.Drawing.Color.Transparent;
            this.ilEstado.Images.SetKeyName(0, "ok_16.png");
            this.ilEstado.Images.SetKeyName(1, "add_help_16.png");
            this.ilEstado.Images.SetKeyName(2, "error_16.png");
            this.ilEstado.Images.SetKeyName(3, "trash_16.png");
            this.ilEstado.Images.SetKeyName(4, "falta_16.png");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.vtDallara);
            this.splitContainer1.Panel1.Controls.Add(this.pnlTextoDestacado);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Panel2.Controls.Add(this.propGrid);
            this.splitContainer1.Size = new System.Drawing.Size(304, 573);
            this.splitContainer1.SplitterDistance = 334;
            this.splitContainer1.TabIndex = 2;
            // 
            // pnlTextoDestacado
            // 
            this.pnlTextoDestacado.BackColor = System.Drawing.Color.White;
            this.pnlTextoDestacado.Controls.Add(this.txtTextoDestacado);
            this.pnlTextoDestacado.Controls.Add(this.lblTituloTextoDestacado);
            this.pnlTextoDestacado.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTextoDestacado.Location = new System.Drawing.Point(0, 0);
            this.pnlTextoDestacado.Name = "pnlTextoDestacado";
            this.pnlTextoDestacado.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.pnlTextoDestacado.Size = new System.Drawing.Size(304, 70);
            this.pnlTextoDestacado.TabIndex = 1;
            this.pnlTextoDestacado.Visible = false;
            // 
            // txtTextoDestacado
            // 
            this.txtTextoDestacado.BackColor = System.Drawing.Color.White;
            this.txtTextoDestacado.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTextoDestacado.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTextoDestacado.Location = new System.Drawing.Point(5, 24);
            this.txtTextoDestacado.Multiline = true;
            this.txtTextoDestacado.Name = "txtTextoDestacado";
            this.txtTextoDestacado.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTextoDestacado.Size = new System.Drawing.Size(299, 46);
            this.txtTextoDestacado.TabIndex = 1;
            this.txtTextoDestacado.Text = "Hola\r\nEsto es una pruebas";
            // 
            // lblTituloTextoDestacado
            // 
            this.lblTituloTextoDestacado.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTituloTextoDestacado.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblTituloTextoDestacado.Location = new System.Drawing.Point(5, 0);
            this.lblTituloTextoDestacado.Margin = new System.Windows.Forms.Padding(0);
            this.lblTituloTextoDestacado.Name = "lblTituloTextoDestacado";
            this.lblTituloTextoDestacado.Size = new System.Drawing.Size(299, 24);
            this.lblTituloTextoDestacado.TabIndex = 0;
            this.lblTituloTextoDestacado.Text = "Título";
            this.lblTituloTextoDestacado.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // propGrid
            // 
            this.propGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propGrid.HelpVisible = false;
            this.propGrid.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propGrid.Location = new System.Drawing.Point(0, 0);
            this.propGrid.Name = "propGrid";
            this.propGrid.Size = new System.Drawing.Size(304, 235);
            this.propGrid.TabIndex = 17;
            // 
            // WordPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(304, 573);
            this.Controls.Add(this.splitContainer1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "WordPanel";
            this.Text = "";
            this.ADXCloseButtonClick += new AddinExpress.WD.ADXCloseButtonClickEventHandler(this.WordPanel_ADXCloseButtonClick);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlTextoDestacado.ResumeLayout(false);
            this.pnlTextoDestacado.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion
    }
}
