namespace ZenraVik
{
    partial class WordPanelFormulas
    {
        /// <summary> 
        ///  Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctxMnFormulasB = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnFormulasB_Añadir = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnFormulasB.SuspendLayout();
            this.SuspendLayout();
            // 
            // vtDallara
            // 
            this.vtDallara.LineColor = System.Drawing.Color.Black;
            this.vtDallara.Size = new System.Drawing.Size(300, 334);
            // 
            // ctxMnFormulasB
            // 
            this.ctxMnFormulasB.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnFormulasB_Añadir});
            this.ctxMnFormulasB.Name = "vtcontextMenu";
            this.ctxMnFormulasB.Size = new System.Drawing.Size(166, 26);
            this.ctxMnFormulasB.Tag = "";
            // 
            // ctxMnFormulasB_Añadir
            // 
            this.ctxMnFormulasB_Añadir.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctxMnFormulasB_Añadir.Name = "ctxMnFormulasB_Añadir";
            this.ctxMnFormulasB_Añadir.Size = new System.Drawing.Size(165, 22);
            this.ctxMnFormulasB_Añadir.Tag = "DobleClicIzq";
            this.ctxMnFormulasB_Añadir.Text = "&Añadir a plantilla";
            this.ctxMnFormulasB_Añadir.Click += new System.EventHandler(this.ctxMnFormulasB_Añadir_Click);
            // 
            // WordPanelFormulas
            // 
            this.ClientSize = new System.Drawing.Size(300, 573);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "WordPanelFormulas";
            this.ADXAfterTaskPaneShow += new AddinExpress.WD.ADXAfterTaskPaneShowEventHandler(this.WordPanelFormulas_ADXAfterTaskPaneShow);
            this.ADXAfterTaskPaneHide += new AddinExpress.WD.ADXAfterTaskPaneHideEventHandler(this.WordPanelFormulas_ADXAfterTaskPaneHide);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WordPanelFormulas_FormClosing);
            this.ctxMnFormulasB.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion
        private System.Windows.Forms.ContextMenuStrip ctxMnFormulasB;
        private System.Windows.Forms.ToolStripMenuItem ctxMnFormulasB_Añadir;
    }
}
