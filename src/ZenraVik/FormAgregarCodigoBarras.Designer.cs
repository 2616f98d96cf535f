namespace ZenraVik
{
  partial class FormAgregarCodigoBarras
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Código generado por el Diseñador de Windows Forms

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAgregarCodigoBarras));
      this.cmdCancelar = new System.Windows.Forms.Button();
      this.cmdOK = new System.Windows.Forms.Button();
      this.tabCtrlFormato = new System.Windows.Forms.TabControl();
      this.tabEAN128 = new System.Windows.Forms.TabPage();
      this.pictureBox3 = new System.Windows.Forms.PictureBox();
      this.cbxTextoEAN128 = new System.Windows.Forms.CheckBox();
      this.tabQR = new System.Windows.Forms.TabPage();
      this.cbxTextoQR = new System.Windows.Forms.CheckBox();
      this.cboNivel = new System.Windows.Forms.ComboBox();
      this.cboTipo = new System.Windows.Forms.ComboBox();
      this.cboError = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.imgListTabs = new System.Windows.Forms.ImageList(this.components);
      this.tabCtrlModoInsercion = new System.Windows.Forms.TabControl();
      this.tabImagen = new System.Windows.Forms.TabPage();
      this.txtTextoCodificar = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.tabFormula = new System.Windows.Forms.TabPage();
      this.txtNombreFormulaDestino = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.cboFormulaOrigen = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label10 = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.nudDPI = new System.Windows.Forms.NumericUpDown();
      this.pnlTamPersonalizado = new System.Windows.Forms.Panel();
      this.nudMargen = new System.Windows.Forms.NumericUpDown();
      this.label11 = new System.Windows.Forms.Label();
      this.nudAlto = new System.Windows.Forms.NumericUpDown();
      this.nudAncho = new System.Windows.Forms.NumericUpDown();
      this.radTamOptimo = new System.Windows.Forms.RadioButton();
      this.radTamPersonalizado = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.imgListCombo = new System.Windows.Forms.ImageList(this.components);
      this.Errores = new System.Windows.Forms.ErrorProvider(this.components);
      this.tabCtrlFormato.SuspendLayout();
      this.tabEAN128.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
      this.tabQR.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      this.tabCtrlModoInsercion.SuspendLayout();
      this.tabImagen.SuspendLayout();
      this.tabFormula.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudDPI)).BeginInit();
      this.pnlTamPersonalizado.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudMargen)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudAlto)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudAncho)).BeginInit();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.Errores)).BeginInit();
      this.SuspendLayout();
      // 
      // cmdCancelar
      // 
      resources.ApplyResources(this.cmdCancelar, "cmdCancelar");
      this.cmdCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancelar.Name = "cmdCancelar";
      this.cmdCancelar.UseVisualStyleBackColor = true;
      this.cmdCancelar.Click += new System.EventHandler(this.cmdCancelar_Click);
      // 
      // cmdOK
      // 
      resources.ApplyResources(this.cmdOK, "cmdOK");
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.UseVisualStyleBackColor = true;
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      // 
      // tabCtrlFormato
      // 
      resources.ApplyResources(this.tabCtrlFormato, "tabCtrlFormato");
      this.tabCtrlFormato.CausesValidation = false;
      this.tabCtrlFormato.Controls.Add(this.tabEAN128);
      this.tabCtrlFormato.Controls.Add(this.tabQR);
      this.tabCtrlFormato.ImageList = this.imgListTabs;
      this.tabCtrlFormato.Name = "tabCtrlFormato";
      this.tabCtrlFormato.SelectedIndex = 0;
      this.tabCtrlFormato.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
      this.tabCtrlFormato.SelectedIndexChanged += new System.EventHandler(this.tabCtrlFormato_SelectedIndexChanged);
      // 
      // tabEAN128
      // 
      this.tabEAN128.Controls.Add(this.pictureBox3);
      this.tabEAN128.Controls.Add(this.cbxTextoEAN128);
      resources.ApplyResources(this.tabEAN128, "tabEAN128");
      this.tabEAN128.Name = "tabEAN128";
      this.tabEAN128.UseVisualStyleBackColor = true;
      // 
      // pictureBox3
      // 
      resources.ApplyResources(this.pictureBox3, "pictureBox3");
      this.pictureBox3.Image = global::ZenraVik.Properties.Resources.EAN1281;
      this.pictureBox3.Name = "pictureBox3";
      this.pictureBox3.TabStop = false;
      // 
      // cbxTextoEAN128
      // 
      resources.ApplyResources(this.cbxTextoEAN128, "cbxTextoEAN128");
      this.cbxTextoEAN128.Checked = true;
      this.cbxTextoEAN128.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbxTextoEAN128.Name = "cbxTextoEAN128";
      this.cbxTextoEAN128.UseVisualStyleBackColor = true;
      // 
      // tabQR
      // 
      this.tabQR.Controls.Add(this.cbxTextoQR);
      this.tabQR.Controls.Add(this.cboNivel);
      this.tabQR.Controls.Add(this.cboTipo);
      this.tabQR.Controls.Add(this.cboError);
      this.tabQR.Controls.Add(this.label5);
      this.tabQR.Controls.Add(this.label4);
      this.tabQR.Controls.Add(this.label3);
      this.tabQR.Controls.Add(this.pictureBox2);
      resources.ApplyResources(this.tabQR, "tabQR");
      this.tabQR.Name = "tabQR";
      this.tabQR.UseVisualStyleBackColor = true;
      // 
      // cbxTextoQR
      // 
      resources.ApplyResources(this.cbxTextoQR, "cbxTextoQR");
      this.cbxTextoQR.Name = "cbxTextoQR";
      this.cbxTextoQR.UseVisualStyleBackColor = true;
      // 
      // cboNivel
      // 
      this.cboNivel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboNivel.FormattingEnabled = true;
      resources.ApplyResources(this.cboNivel, "cboNivel");
      this.cboNivel.Name = "cboNivel";
      // 
      // cboTipo
      // 
      this.cboTipo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboTipo.FormattingEnabled = true;
      resources.ApplyResources(this.cboTipo, "cboTipo");
      this.cboTipo.Name = "cboTipo";
      // 
      // cboError
      // 
      this.cboError.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboError.FormattingEnabled = true;
      resources.ApplyResources(this.cboError, "cboError");
      this.cboError.Name = "cboError";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // pictureBox2
      // 
      resources.ApplyResources(this.pictureBox2, "pictureBox2");
      this.pictureBox2.Image = global::ZenraVik.Properties.Resources.QR;
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.TabStop = false;
      // 
      // imgListTabs
      // 
      this.imgListTabs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListTabs.ImageStream")));
      this.imgListTabs.TransparentColor = System.Drawing.Color.Transparent;
      this.imgListTabs.Images.SetKeyName(0, "QR16x16.png");
      this.imgListTabs.Images.SetKeyName(1, "EAN128_16x16.png");
      this.imgListTabs.Images.SetKeyName(2, "codigo.png");
      this.imgListTabs.Images.SetKeyName(3, "texto.png");
      this.imgListTabs.Images.SetKeyName(4, "imagen_16x16.png");
      // 
      // tabCtrlModoInsercion
      // 
      resources.ApplyResources(this.tabCtrlModoInsercion, "tabCtrlModoInsercion");
      this.tabCtrlModoInsercion.CausesValidation = false;
      this.tabCtrlModoInsercion.Controls.Add(this.tabImagen);
      this.tabCtrlModoInsercion.Controls.Add(this.tabFormula);
      this.tabCtrlModoInsercion.ImageList = this.imgListTabs;
      this.tabCtrlModoInsercion.Multiline = true;
      this.tabCtrlModoInsercion.Name = "tabCtrlModoInsercion";
      this.tabCtrlModoInsercion.SelectedIndex = 0;
      this.tabCtrlModoInsercion.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
      this.tabCtrlModoInsercion.SelectedIndexChanged += new System.EventHandler(this.tabCtrlModoInsercion_SelectedIndexChanged);
      // 
      // tabImagen
      // 
      this.tabImagen.Controls.Add(this.txtTextoCodificar);
      this.tabImagen.Controls.Add(this.label1);
      resources.ApplyResources(this.tabImagen, "tabImagen");
      this.tabImagen.Name = "tabImagen";
      this.tabImagen.UseVisualStyleBackColor = true;
      // 
      // txtTextoCodificar
      // 
      this.txtTextoCodificar.AcceptsReturn = true;
      this.txtTextoCodificar.AcceptsTab = true;
      resources.ApplyResources(this.txtTextoCodificar, "txtTextoCodificar");
      this.txtTextoCodificar.Name = "txtTextoCodificar";
      this.txtTextoCodificar.Validating += new System.ComponentModel.CancelEventHandler(this.txtTextoCodificar_Validating);
      this.txtTextoCodificar.Validated += new System.EventHandler(this.Control_Validated);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // tabFormula
      // 
      this.tabFormula.Controls.Add(this.txtNombreFormulaDestino);
      this.tabFormula.Controls.Add(this.label6);
      this.tabFormula.Controls.Add(this.cboFormulaOrigen);
      this.tabFormula.Controls.Add(this.label2);
      resources.ApplyResources(this.tabFormula, "tabFormula");
      this.tabFormula.Name = "tabFormula";
      this.tabFormula.UseVisualStyleBackColor = true;
      this.tabFormula.Enter += new System.EventHandler(this.tabFormula_Enter);
      // 
      // txtNombreFormulaDestino
      // 
      resources.ApplyResources(this.txtNombreFormulaDestino, "txtNombreFormulaDestino");
      this.txtNombreFormulaDestino.Name = "txtNombreFormulaDestino";
      this.txtNombreFormulaDestino.Validating += new System.ComponentModel.CancelEventHandler(this.txtNombreFormulaDestino_Validating);
      this.txtNombreFormulaDestino.Validated += new System.EventHandler(this.Control_Validated);
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // cboFormulaOrigen
      // 
      resources.ApplyResources(this.cboFormulaOrigen, "cboFormulaOrigen");
      this.cboFormulaOrigen.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cboFormulaOrigen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboFormulaOrigen.FormattingEnabled = true;
      this.cboFormulaOrigen.Name = "cboFormulaOrigen";
      this.cboFormulaOrigen.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboFormulaOrigen_DrawItem);
      this.cboFormulaOrigen.DropDown += new System.EventHandler(this.cboFormulaOrigen_DropDown);
      this.cboFormulaOrigen.Validating += new System.ComponentModel.CancelEventHandler(this.cboFormulaOrigen_Validating);
      this.cboFormulaOrigen.Validated += new System.EventHandler(this.Control_Validated);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.label10);
      this.groupBox1.Controls.Add(this.label9);
      this.groupBox1.Controls.Add(this.nudDPI);
      this.groupBox1.Controls.Add(this.pnlTamPersonalizado);
      this.groupBox1.Controls.Add(this.radTamOptimo);
      this.groupBox1.Controls.Add(this.radTamPersonalizado);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // nudDPI
      // 
      this.nudDPI.Increment = new decimal(new int[] { 150, 0, 0, 0 });
      resources.ApplyResources(this.nudDPI, "nudDPI");
      this.nudDPI.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
      this.nudDPI.Minimum = new decimal(new int[] { 150, 0, 0, 0 });
      this.nudDPI.Name = "nudDPI";
      this.nudDPI.Value = new decimal(new int[] { 300, 0, 0, 0 });
      // 
      // pnlTamPersonalizado
      // 
      this.pnlTamPersonalizado.Controls.Add(this.nudMargen);
      this.pnlTamPersonalizado.Controls.Add(this.label11);
      this.pnlTamPersonalizado.Controls.Add(this.label7);
      this.pnlTamPersonalizado.Controls.Add(this.label8);
      this.pnlTamPersonalizado.Controls.Add(this.nudAlto);
      this.pnlTamPersonalizado.Controls.Add(this.nudAncho);
      resources.ApplyResources(this.pnlTamPersonalizado, "pnlTamPersonalizado");
      this.pnlTamPersonalizado.Name = "pnlTamPersonalizado";
      // 
      // nudMargen
      // 
      resources.ApplyResources(this.nudMargen, "nudMargen");
      this.nudMargen.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
      this.nudMargen.Name = "nudMargen";
      this.nudMargen.Value = new decimal(new int[] { 4, 0, 0, 0 });
      this.nudMargen.Validating += new System.ComponentModel.CancelEventHandler(this.nudMargen_Validating);
      // 
      // label11
      // 
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      // 
      // nudAlto
      // 
      resources.ApplyResources(this.nudAlto, "nudAlto");
      this.nudAlto.Maximum = new decimal(new int[] { 700, 0, 0, 0 });
      this.nudAlto.Minimum = new decimal(new int[] { 21, 0, 0, 0 });
      this.nudAlto.Name = "nudAlto";
      this.nudAlto.Value = new decimal(new int[] { 21, 0, 0, 0 });
      this.nudAlto.ValueChanged += new System.EventHandler(this.nudAlto_ValueChanged);
      // 
      // nudAncho
      // 
      resources.ApplyResources(this.nudAncho, "nudAncho");
      this.nudAncho.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
      this.nudAncho.Minimum = new decimal(new int[] { 21, 0, 0, 0 });
      this.nudAncho.Name = "nudAncho";
      this.nudAncho.Value = new decimal(new int[] { 21, 0, 0, 0 });
      this.nudAncho.ValueChanged += new System.EventHandler(this.nudAncho_ValueChanged);
      // 
      // radTamOptimo
      // 
      resources.ApplyResources(this.radTamOptimo, "radTamOptimo");
      this.radTamOptimo.CausesValidation = false;
      this.radTamOptimo.Checked = true;
      this.radTamOptimo.Name = "radTamOptimo";
      this.radTamOptimo.TabStop = true;
      this.radTamOptimo.UseVisualStyleBackColor = true;
      // 
      // radTamPersonalizado
      // 
      resources.ApplyResources(this.radTamPersonalizado, "radTamPersonalizado");
      this.radTamPersonalizado.CausesValidation = false;
      this.radTamPersonalizado.Name = "radTamPersonalizado";
      this.radTamPersonalizado.UseVisualStyleBackColor = true;
      this.radTamPersonalizado.CheckedChanged += new System.EventHandler(this.radTamPersonalizado_CheckedChanged);
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.tabCtrlFormato);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // groupBox3
      // 
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Controls.Add(this.tabCtrlModoInsercion);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.TabStop = false;
      // 
      // imgListCombo
      // 
      this.imgListCombo.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListCombo.ImageStream")));
      this.imgListCombo.TransparentColor = System.Drawing.Color.Transparent;
      this.imgListCombo.Images.SetKeyName(0, "letraV_16x16.png");
      this.imgListCombo.Images.SetKeyName(1, "letraF_16x16.png");
      // 
      // Errores
      // 
      this.Errores.ContainerControl = this;
      // 
      // FormAgregarCodigoBarras
      // 
      this.AcceptButton = this.cmdOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
      this.CancelButton = this.cmdCancelar;
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.cmdOK);
      this.Controls.Add(this.cmdCancelar);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormAgregarCodigoBarras";
      this.Load += new System.EventHandler(this.FormAgregarCodigoBarras_Load);
      this.tabCtrlFormato.ResumeLayout(false);
      this.tabEAN128.ResumeLayout(false);
      this.tabEAN128.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
      this.tabQR.ResumeLayout(false);
      this.tabQR.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      this.tabCtrlModoInsercion.ResumeLayout(false);
      this.tabImagen.ResumeLayout(false);
      this.tabImagen.PerformLayout();
      this.tabFormula.ResumeLayout(false);
      this.tabFormula.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudDPI)).EndInit();
      this.pnlTamPersonalizado.ResumeLayout(false);
      this.pnlTamPersonalizado.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudMargen)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudAlto)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudAncho)).EndInit();
      this.groupBox2.ResumeLayout(false);
      this.groupBox3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.Errores)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Button cmdCancelar;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.TabControl tabCtrlFormato;
    private System.Windows.Forms.TabPage tabEAN128;
    private System.Windows.Forms.TabPage tabQR;
    private System.Windows.Forms.TabControl tabCtrlModoInsercion;
    private System.Windows.Forms.TabPage tabImagen;
    private System.Windows.Forms.TabPage tabFormula;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtTextoCodificar;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox cboFormulaOrigen;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.ComboBox cboNivel;
    private System.Windows.Forms.ComboBox cboTipo;
    private System.Windows.Forms.ComboBox cboError;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox txtNombreFormulaDestino;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.NumericUpDown nudAncho;
    private System.Windows.Forms.NumericUpDown nudAlto;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.ImageList imgListTabs;
    private System.Windows.Forms.CheckBox cbxTextoEAN128;
    private System.Windows.Forms.CheckBox cbxTextoQR;
    private System.Windows.Forms.ImageList imgListCombo;
    private System.Windows.Forms.ErrorProvider Errores;
    private System.Windows.Forms.RadioButton radTamOptimo;
    private System.Windows.Forms.RadioButton radTamPersonalizado;
    private System.Windows.Forms.Panel pnlTamPersonalizado;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.NumericUpDown nudDPI;
    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.NumericUpDown nudMargen;
    private System.Windows.Forms.Label label11;
  }
}
