namespace RENBEREX.Forms
{
    partial class ImagenesView
    {
        /// <summary> 
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ImgListView = new System.Windows.Forms.ListView();
            this.ListaImagenesGrande = new System.Windows.Forms.ImageList(this.components);
            this.ListaImagenesPequeña = new System.Windows.Forms.ImageList(this.components);
            this.ListaImagenesEstado = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // ImgListView
            // 
            this.ImgListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ImgListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImgListView.FullRowSelect = true;
            this.ImgListView.GridLines = true;
            this.ImgListView.HideSelection = false;
            this.ImgListView.LargeImageList = this.ListaImagenesGrande;
            this.ImgListView.Location = new System.Drawing.Point(0, 0);
            this.ImgListView.MultiSelect = false;
            this.ImgListView.Name = "ImgListView";
            this.ImgListView.ShowItemToolTips = true;
            this.ImgListView.Size = new System.Drawing.Size(720, 366);
            this.ImgListView.SmallImageList = this.ListaImagenesPequeña;
            this.ImgListView.TabIndex = 0;
            this.ImgListView.UseCompatibleStateImageBehavior = false;
            this.ImgListView.View = System.Windows.Forms.View.Details;
            this.ImgListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ImgListView_ColumnClick);
            // 
            // ListaImagenesGrande
            // 
            this.ListaImagenesGrande.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ListaImagenesGrande.ImageSize = new System.Drawing.Size(64, 64);
            this.ListaImagenesGrande.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ListaImagenesPequeña
            // 
            this.ListaImagenesPequeña.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ListaImagenesPequeña.ImageSize = new System.Drawing.Size(16, 16);
            this.ListaImagenesPequeña.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ListaImagenesEstado
            // 
            this.ListaImagenesEstado.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ListaImagenesEstado.ImageSize = new System.Drawing.Size(16, 16);
            this.ListaImagenesEstado.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ImagenesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ImgListView);
            this.Name = "ImagenesView";
            this.Size = new System.Drawing.Size(720, 366);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView ImgListView;
        private System.Windows.Forms.ImageList ListaImagenesGrande;
        private System.Windows.Forms.ImageList ListaImagenesPequeña;
        private System.Windows.Forms.ImageList ListaImagenesEstado;
    }
}
