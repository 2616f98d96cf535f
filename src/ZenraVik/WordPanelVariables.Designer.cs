namespace ZenraVik
{
    partial class WordPanelVariables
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
            this.ctxMnVariablesB = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnVariablesB_Añadir = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnVariablesB.SuspendLayout();
            this.SuspendLayout();
            // 
            // vtDallara
            // 
            this.vtDallara.LineColor = System.Drawing.Color.Black;
            this.vtDallara.Size = new System.Drawing.Size(300, 334);
            // 
            // ctxMnVariablesB
            // 
            this.ctxMnVariablesB.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnVariablesB_Añadir});
            this.ctxMnVariablesB.Name = "ctxMnVariablesB";
            this.ctxMnVariablesB.Size = new System.Drawing.Size(166, 26);
            this.ctxMnVariablesB.Tag = "";
            // 
            // ctxMnVariablesB_Añadir
            // 
            this.ctxMnVariablesB_Añadir.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctxMnVariablesB_Añadir.Name = "ctxMnVariablesB_Añadir";
            this.ctxMnVariablesB_Añadir.Size = new System.Drawing.Size(165, 22);
            this.ctxMnVariablesB_Añadir.Tag = "DobleClicIzq";
            this.ctxMnVariablesB_Añadir.Text = "&Añadir a plantilla";
            this.ctxMnVariablesB_Añadir.Click += new System.EventHandler(this.ctxMnVariablesB_Añadir_Click);
            // 
            // WordPanelVariables
            // 
            this.ClientSize = new System.Drawing.Size(300, 573);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "WordPanelVariables";
            this.ADXAfterTaskPaneShow += new AddinExpress.WD.ADXAfterTaskPaneShowEventHandler(this.WordPanelVariables_ADXAfterTaskPaneShow);
            this.ctxMnVariablesB.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion
        private System.Windows.Forms.ContextMenuStrip ctxMnVariablesB;
        private System.Windows.Forms.ToolStripMenuItem ctxMnVariablesB_Añadir;
    }
}
