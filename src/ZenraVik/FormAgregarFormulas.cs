/*
 * Dialog for creating or editing a formula of the active template. Each constructor picks where
 * FormulaActiva comes from: a blank formula, a formula to edit, or a copy of a library formula.
 * Text boxes are copied into FormulaActiva by UpdateInformacionFormulaActiva and back by
 * VolcarInformacion. Verify and OK both pass it to Global.SyncFormula after that copy. Cancel
 * deletes a new formula that already has a database ID, so a verified but abandoned formula does
 * not stay in the template.
 */
using RENBEREX.Dallara;
using RENBEREX.Dallara.Combinacion;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenraVik.Properties;

namespace ZenraVik
{
  internal class FormAgregarFormulas : Form
  {
    private IContainer components;
    private Button buttonCancel;
    private Button buttonOK;
    private Label label1;
    public TextBox txEntorno;
    public TextBox txNombre;
    public TextBox txFormula;
    public TextBox txObservaciones;
    public bool FormulaNueva;
    private ErrorProvider Errores;
    private Button buttonVerificar;
    private GroupBox gbFormula;
    private GroupBox gbNombre;
    private PictureBox Calculadora;
    private PictureBox Pen;
    private PictureBox imgEstado;
    private Label label3;
    private Label label6;
    private Label label5;
    private Label label4;
    private LinkLabel lnkManualReferencia;
    private PictureBox pictureBox1;
    private PictureBox Notepad;

    /// <summary>
    /// Fórmula actualmente en edición.
    /// </summary>
    public MngFormulaPlantilla FormulaActiva { get; private set; }

    #region Constructores

    /// <summary>
    /// Aañadir fórmula a plantilla en uso:
    /// </summary>
    public FormAgregarFormulas()
    {
      this.InitializeComponent();
      this.txEntorno.Text = Global.StrEntorno[Global.PlantillaActiva.Entorno];
      FormulaNueva = true;
      this.FormulaActiva = new MngFormulaPlantilla(Global.PlantillaActiva.ID, null); /*Formula nueva*/
      // The boxes are still empty here, so this sets NombreVariable, Formula and Descripcion to
      // empty strings and stamps the active template ID.
      UpdateInformacionFormulaActiva();
    }

    /// <summary>
    /// Añadir fórmula a plantilla en uso en una región concreta.
    /// </summary>
    /// <param name="regionPerteneciente"></param>
    public FormAgregarFormulas(RegionID regionPerteneciente)
    {
      this.InitializeComponent();
      this.txEntorno.Text = Global.StrEntorno[Global.PlantillaActiva.Entorno];
      FormulaNueva = true;
      this.FormulaActiva = new MngFormulaPlantilla(Global.PlantillaActiva.ID, regionPerteneciente); /*Formula nueva*/
      UpdateInformacionFormulaActiva();
    }

    /// <summary>
    /// Se utiliza para la edición de una formula
    /// </summary>
    public FormAgregarFormulas(MngFormulaPlantilla formula)
    {
      this.InitializeComponent();
      this.txEntorno.Text = Global.StrEntorno[Global.PlantillaActiva.Entorno];
      // An ID below 1 means the formula has no stored row yet. Such a formula is still treated as
      // new, so Cancel may delete it later.
      FormulaNueva = (formula.IDFormula < 1);
      this.FormulaActiva = formula;
      this.VolcarInformacion(formula);
    }

    /// <summary>
    /// Añadir fórmula desde BIBLIOTECA de fórmulas a plantilla en uso:
    /// </summary>
    public FormAgregarFormulas(MngFormulaBiblioteca mngFormulaB)
    {
      this.InitializeComponent();
      this.Text = FormAgregarFormulas_Resources.Añadir_Fórmula_desde_biblioteca;
      this.txEntorno.Text = Global.StrEntorno[Global.PlantillaActiva.Entorno];
      this.FormulaNueva = true; //Siempre es nueva
      this.FormulaActiva = mngFormulaB.GenerarFormulaPlantilla(Global.PlantillaActiva.ID, -1); /*Formula nueva*/
      /*Actualizamos el nombre de esta formula con la información de las colecciones por si ya existe el mismo nombre*/
      FormulaActiva.Nombre = Global.ColeccionFormulasP.GenerarNombreUnicoFormula(FormulaActiva.Nombre, "_");
      this.VolcarInformacion(FormulaActiva);
    }
    #endregion /*Constructores*/

    #region EVENTOS

    /// <summary>
    /// Shared by txNombre and txFormula. The empty check is not an else branch, so a name can get
    /// the empty error and then have it overwritten by the duplicate error for the same box.
    /// </summary>
    private void txControl_Validating(object sender, CancelEventArgs e)
    {
      TextBox txBox = (TextBox)sender;

      if (string.IsNullOrEmpty(txBox.Text))
      {
        e.Cancel = true;
        Errores.SetError(txBox, FormAgregarFormulas_Resources.No_puede_estar_vacío);
      }
      if (txBox == this.txNombre)
      {
        if (txNombre.Text.IndexOf('.') >= 0)
        {
          e.Cancel = true;
          Errores.SetError(txBox, FormAgregarFormulas_Resources.El_caracter___punto___no_está_permitido_como_nombre_de_formula);
        }
        else if (Global.ColeccionFormulasP.Any(I => string.Equals(I.Nombre, txBox.Text, StringComparison.InvariantCultureIgnoreCase) && !(I.IDFormula == this.FormulaActiva.IDFormula)))
        {
          e.Cancel = true;
          Errores.SetError(txBox, FormAgregarFormulas_Resources.Ya_existe_una_Fórmula_con_ese_nombre);
        }
      }
      else if (txBox == this.txFormula)
      {
        // Rejects formula text already used by another formula of the collection, ignoring case.
        if (Global.ColeccionFormulasP.Any(N => string.Equals(N.Formula, txBox.Text, StringComparison.InvariantCultureIgnoreCase) && !(N.IDFormula == this.FormulaActiva.IDFormula)))
        {
          e.Cancel = true;
          Errores.SetError(txBox, FormAgregarFormulas_Resources.Ya_existe_esta_fórmula);
        }
      }
    }

    private void txControl_Validated(object sender, EventArgs e)
    {
      // Clears the message left by txControl_Validating once the box passes.
      Errores.SetError((TextBox)sender, "");
    }

    /*Actualiza la información de la formula actualmente activa (no persite en BD).*/
    private void UpdateInformacionFormulaActiva()
    {
      // The name box is written to NombreVariable, while the duplicate check in
      // txControl_Validating compares against Nombre.
      this.FormulaActiva.NombreVariable = txNombre.Text.ToString();
      this.FormulaActiva.Formula = txFormula.Text.ToString();
      this.FormulaActiva.Descripcion = txObservaciones.Text.ToString();
      this.FormulaActiva.IDPlantilla = Global.PlantillaActiva.ID;
    }

    /*Actualiza el campo de lectura de la información de la fórmula.*/
    private void VolcarInformacion(MngFormulaPlantilla Item)
    {
      this.txNombre.Text = Item.NombreVariable;
      this.txFormula.Text = Item.Formula;
      this.txObservaciones.Text = Item.Descripcion;
      /*Colocamos el cursor siempre al inicio del campo de texto*/
      this.txObservaciones.SelectionStart = 0;
      this.txObservaciones.SelectionLength = 0;
      /*Cambiamos el focus del control*/
      this.buttonOK.Focus();
      if (Item.TieneError)
      {
        this.imgEstado.Image = Resources.mal_24;
      }
      else
      {
        this.imgEstado.Image = Resources.ok_24;
      }
    }

    private void buttonVerificar_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      UpdateInformacionFormulaActiva();
      // SyncFormula's return value replaces FormulaActiva, so later Cancel and OK work on the
      // synchronized instance and its ID.
      this.FormulaActiva = Global.SyncFormula(this.FormulaActiva, true);
      VolcarInformacion(this.FormulaActiva);
      // Stays disabled until txFormula_TextChanged sees non-empty text again.
      buttonVerificar.Enabled = false;
      Cursor.Current = Cursors.Default;
    }
    /// <summary>
    /// buttonCancel has CausesValidation off, so this runs even when a field holds invalid text.
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      /*Si estamos cancelando una formula nueva cancelamos su persistencia en BBDD.*/
      if ((this.FormulaNueva == true)
         && this.FormulaActiva != null && this.FormulaActiva.IDFormula > 0)
      {
        BBDD.EliminarFormula(this.FormulaActiva.IDFormula);
        MngFormulaPlantilla formula = Global.ColeccionFormulasP.Obten(this.FormulaActiva.IDFormula);
        if (formula != null) { Global.ColeccionFormulasP.Remove(formula, true); }
        // Removes it from the database, then from the in-memory collection, then refreshes the
        // template panel so the list matches.
        Global.RefrescarPanel(TipoWordPanel.Plantilla);
      }
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      UpdateInformacionFormulaActiva();
      // The return value is not kept here, unlike in buttonVerificar_Click. The button's
      // DialogResult of OK closes the dialog after this handler.
      Global.SyncFormula(FormulaActiva, true);
      Cursor.Current = Cursors.Default;
    }

    #endregion /*Controladores de eventos*/

    private void txFormula_TextChanged(object sender, EventArgs e)
    {
      // Verify is enabled only while the formula box holds at least one character.
      this.buttonVerificar.Enabled = (this.txFormula.Text.ToString().Length > 0);
    }

    private void lnkManualReferencia_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      Process.Start(new ProcessStartInfo(Global.UrlAyudaFormulas));
    }

    private void FormAgregarFormulas_Load(object sender, EventArgs e)
    {
      this.buttonOK.Focus();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the controls from the form's resources. Only txNombre and txFormula get the
    /// Validating and Validated handlers. txEntorno and txObservaciones are read-only, and buttonOK
    /// and buttonCancel are bound as the Accept and Cancel buttons.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAgregarFormulas));
      this.buttonCancel = new Button();
      this.buttonOK = new Button();
      this.label1 = new Label();
      this.txEntorno = new TextBox();
      this.txNombre = new TextBox();
      this.txFormula = new TextBox();
      this.txObservaciones = new TextBox();
      this.Errores = new ErrorProvider(this.components);
      this.buttonVerificar = new Button();
      this.gbFormula = new GroupBox();
      this.Notepad = new PictureBox();
      this.pictureBox1 = new PictureBox();
      this.lnkManualReferencia = new LinkLabel();
      this.label5 = new Label();
      this.label6 = new Label();
      this.Calculadora = new PictureBox();
      this.label3 = new Label();
      this.imgEstado = new PictureBox();
      this.gbNombre = new GroupBox();
      this.Pen = new PictureBox();
      this.label4 = new Label();
      ((ISupportInitialize)(this.Errores)).BeginInit();
      this.gbFormula.SuspendLayout();
      ((ISupportInitialize)(this.Notepad)).BeginInit();
      ((ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((ISupportInitialize)(this.Calculadora)).BeginInit();
      ((ISupportInitialize)(this.imgEstado)).BeginInit();
      this.gbNombre.SuspendLayout();
      ((ISupportInitialize)(this.Pen)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.CausesValidation = false;
      this.buttonCancel.DialogResult = DialogResult.Cancel;
      this.Errores.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error"));
      this.Errores.SetIconAlignment(this.buttonCancel, ((ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
      this.Errores.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.DialogResult = DialogResult.OK;
      this.Errores.SetError(this.buttonOK, resources.GetString("buttonOK.Error"));
      this.Errores.SetIconAlignment(this.buttonOK, ((ErrorIconAlignment)(resources.GetObject("buttonOK.IconAlignment"))));
      this.Errores.SetIconPadding(this.buttonOK, ((int)(resources.GetObject("buttonOK.IconPadding"))));
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.Errores.SetError(this.label1, resources.GetString("label1.Error"));
      this.Errores.SetIconAlignment(this.label1, ((ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
      this.Errores.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
      this.label1.Name = "label1";
      // 
      // txEntorno
      // 
      resources.ApplyResources(this.txEntorno, "txEntorno");
      this.Errores.SetError(this.txEntorno, resources.GetString("txEntorno.Error"));
      this.Errores.SetIconAlignment(this.txEntorno, ((ErrorIconAlignment)(resources.GetObject("txEntorno.IconAlignment"))));
      this.Errores.SetIconPadding(this.txEntorno, ((int)(resources.GetObject("txEntorno.IconPadding"))));
      this.txEntorno.Name = "txEntorno";
      this.txEntorno.ReadOnly = true;
      this.txEntorno.TabStop = false;
      // 
      // txNombre
      // 
      resources.ApplyResources(this.txNombre, "txNombre");
      this.Errores.SetError(this.txNombre, resources.GetString("txNombre.Error"));
      this.Errores.SetIconAlignment(this.txNombre, ((ErrorIconAlignment)(resources.GetObject("txNombre.IconAlignment"))));
      this.Errores.SetIconPadding(this.txNombre, ((int)(resources.GetObject("txNombre.IconPadding"))));
      this.txNombre.Name = "txNombre";
      this.txNombre.Validating += new CancelEventHandler(this.txControl_Validating);
      this.txNombre.Validated += new EventHandler(this.txControl_Validated);
      // 
      // txFormula
      // 
      resources.ApplyResources(this.txFormula, "txFormula");
      this.Errores.SetError(this.txFormula, resources.GetString("txFormula.Error"));
      this.Errores.SetIconAlignment(this.txFormula, ((ErrorIconAlignment)(resources.GetObject("txFormula.IconAlignment"))));
      this.Errores.SetIconPadding(this.txFormula, ((int)(resources.GetObject("txFormula.IconPadding"))));
      this.txFormula.Name = "txFormula";
      this.txFormula.TextChanged += new EventHandler(this.txFormula_TextChanged);
      this.txFormula.Validating += new CancelEventHandler(this.txControl_Validating);
      this.txFormula.Validated += new EventHandler(this.txControl_Validated);
      // 
      // txObservaciones
      // 
      this.txObservaciones.AcceptsReturn = true;
      resources.ApplyResources(this.txObservaciones, "txObservaciones");
      this.txObservaciones.BackColor = SystemColors.Info;
      this.txObservaciones.BorderStyle = BorderStyle.FixedSingle;
      this.Errores.SetError(this.txObservaciones, resources.GetString("txObservaciones.Error"));
      this.Errores.SetIconAlignment(this.txObservaciones, ((ErrorIconAlignment)(resources.GetObject("txObservaciones.IconAlignment"))));
      this.Errores.SetIconPadding(this.txObservaciones, ((int)(resources.GetObject("txObservaciones.IconPadding"))));
      this.txObservaciones.Name = "txObservaciones";
      this.txObservaciones.ReadOnly = true;
      // 
      // Errores
      // 
      this.Errores.ContainerControl = this;
      resources.ApplyResources(this.Errores, "Errores");
      // 
      // buttonVerificar
      // 
      resources.ApplyResources(this.buttonVerificar, "buttonVerificar");
      this.Errores.SetError(this.buttonVerificar, resources.GetString("buttonVerificar.Error"));
      this.Errores.SetIconAlignment(this.buttonVerificar, ((ErrorIconAlignment)(resources.GetObject("buttonVerificar.IconAlignment"))));
      this.Errores.SetIconPadding(this.buttonVerificar, ((int)(resources.GetObject("buttonVerificar.IconPadding"))));
      this.buttonVerificar.Name = "buttonVerificar";
      this.buttonVerificar.Click += new EventHandler(this.buttonVerificar_Click);
      // 
      // gbFormula
      // 
      resources.ApplyResources(this.gbFormula, "gbFormula");
      this.gbFormula.Controls.Add(this.txObservaciones);
      this.gbFormula.Controls.Add(this.Notepad);
      this.gbFormula.Controls.Add(this.pictureBox1);
      this.gbFormula.Controls.Add(this.lnkManualReferencia);
      this.gbFormula.Controls.Add(this.label5);
      this.gbFormula.Controls.Add(this.label6);
      this.gbFormula.Controls.Add(this.Calculadora);
      this.gbFormula.Controls.Add(this.txFormula);
      this.Errores.SetError(this.gbFormula, resources.GetString("gbFormula.Error"));
      this.Errores.SetIconAlignment(this.gbFormula, ((ErrorIconAlignment)(resources.GetObject("gbFormula.IconAlignment"))));
      this.Errores.SetIconPadding(this.gbFormula, ((int)(resources.GetObject("gbFormula.IconPadding"))));
      this.gbFormula.Name = "gbFormula";
      this.gbFormula.TabStop = false;
      // 
      // Notepad
      // 
      resources.ApplyResources(this.Notepad, "Notepad");
      this.Errores.SetError(this.Notepad, resources.GetString("Notepad.Error"));
      this.Errores.SetIconAlignment(this.Notepad, ((ErrorIconAlignment)(resources.GetObject("Notepad.IconAlignment"))));
      this.Errores.SetIconPadding(this.Notepad, ((int)(resources.GetObject("Notepad.IconPadding"))));
      this.Notepad.Image = Resources.notepad_32;
      this.Notepad.Name = "Notepad";
      this.Notepad.TabStop = false;
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.Errores.SetError(this.pictureBox1, resources.GetString("pictureBox1.Error"));
      this.Errores.SetIconAlignment(this.pictureBox1, ((ErrorIconAlignment)(resources.GetObject("pictureBox1.IconAlignment"))));
      this.Errores.SetIconPadding(this.pictureBox1, ((int)(resources.GetObject("pictureBox1.IconPadding"))));
      this.pictureBox1.Image = Resources.elearning_24;
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // lnkManualReferencia
      // 
      resources.ApplyResources(this.lnkManualReferencia, "lnkManualReferencia");
      this.Errores.SetError(this.lnkManualReferencia, resources.GetString("lnkManualReferencia.Error"));
      this.Errores.SetIconAlignment(this.lnkManualReferencia, ((ErrorIconAlignment)(resources.GetObject("lnkManualReferencia.IconAlignment"))));
      this.Errores.SetIconPadding(this.lnkManualReferencia, ((int)(resources.GetObject("lnkManualReferencia.IconPadding"))));
      this.lnkManualReferencia.Name = "lnkManualReferencia";
      this.lnkManualReferencia.TabStop = true;
      this.lnkManualReferencia.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkManualReferencia_LinkClicked);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.Errores.SetError(this.label5, resources.GetString("label5.Error"));
      this.Errores.SetIconAlignment(this.label5, ((ErrorIconAlignment)(resources.GetObject("label5.IconAlignment"))));
      this.Errores.SetIconPadding(this.label5, ((int)(resources.GetObject("label5.IconPadding"))));
      this.label5.Name = "label5";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.Errores.SetError(this.label6, resources.GetString("label6.Error"));
      this.Errores.SetIconAlignment(this.label6, ((ErrorIconAlignment)(resources.GetObject("label6.IconAlignment"))));
      this.Errores.SetIconPadding(this.label6, ((int)(resources.GetObject("label6.IconPadding"))));
      this.label6.Name = "label6";
      // 
      // Calculadora
      // 
      resources.ApplyResources(this.Calculadora, "Calculadora");
      this.Errores.SetError(this.Calculadora, resources.GetString("Calculadora.Error"));
      this.Errores.SetIconAlignment(this.Calculadora, ((ErrorIconAlignment)(resources.GetObject("Calculadora.IconAlignment"))));
      this.Errores.SetIconPadding(this.Calculadora, ((int)(resources.GetObject("Calculadora.IconPadding"))));
      this.Calculadora.Image = Resources.calculator_32;
      this.Calculadora.Name = "Calculadora";
      this.Calculadora.TabStop = false;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.Errores.SetError(this.label3, resources.GetString("label3.Error"));
      this.Errores.SetIconAlignment(this.label3, ((ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
      this.Errores.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
      this.label3.Name = "label3";
      // 
      // imgEstado
      // 
      resources.ApplyResources(this.imgEstado, "imgEstado");
      this.Errores.SetError(this.imgEstado, resources.GetString("imgEstado.Error"));
      this.Errores.SetIconAlignment(this.imgEstado, ((ErrorIconAlignment)(resources.GetObject("imgEstado.IconAlignment"))));
      this.Errores.SetIconPadding(this.imgEstado, ((int)(resources.GetObject("imgEstado.IconPadding"))));
      this.imgEstado.Image = Resources.desconocido_24;
      this.imgEstado.Name = "imgEstado";
      this.imgEstado.TabStop = false;
      // 
      // gbNombre
      // 
      resources.ApplyResources(this.gbNombre, "gbNombre");
      this.gbNombre.Controls.Add(this.Pen);
      this.gbNombre.Controls.Add(this.txNombre);
      this.gbNombre.Controls.Add(this.label4);
      this.gbNombre.Controls.Add(this.label1);
      this.gbNombre.Controls.Add(this.txEntorno);
      this.Errores.SetError(this.gbNombre, resources.GetString("gbNombre.Error"));
      this.Errores.SetIconAlignment(this.gbNombre, ((ErrorIconAlignment)(resources.GetObject("gbNombre.IconAlignment"))));
      this.Errores.SetIconPadding(this.gbNombre, ((int)(resources.GetObject("gbNombre.IconPadding"))));
      this.gbNombre.Name = "gbNombre";
      this.gbNombre.TabStop = false;
      // 
      // Pen
      // 
      resources.ApplyResources(this.Pen, "Pen");
      this.Errores.SetError(this.Pen, resources.GetString("Pen.Error"));
      this.Errores.SetIconAlignment(this.Pen, ((ErrorIconAlignment)(resources.GetObject("Pen.IconAlignment"))));
      this.Errores.SetIconPadding(this.Pen, ((int)(resources.GetObject("Pen.IconPadding"))));
      this.Pen.Image = Resources.pen_32;
      this.Pen.Name = "Pen";
      this.Pen.TabStop = false;
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.Errores.SetError(this.label4, resources.GetString("label4.Error"));
      this.Errores.SetIconAlignment(this.label4, ((ErrorIconAlignment)(resources.GetObject("label4.IconAlignment"))));
      this.Errores.SetIconPadding(this.label4, ((int)(resources.GetObject("label4.IconPadding"))));
      this.label4.Name = "label4";
      // 
      // FormAgregarFormulas
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonVerificar);
      this.Controls.Add(this.gbFormula);
      this.Controls.Add(this.gbNombre);
      this.Controls.Add(this.imgEstado);
      this.Controls.Add(this.label3);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormAgregarFormulas";
      this.ShowInTaskbar = false;
      this.Load += new EventHandler(this.FormAgregarFormulas_Load);
      ((ISupportInitialize)(this.Errores)).EndInit();
      this.gbFormula.ResumeLayout(false);
      this.gbFormula.PerformLayout();
      ((ISupportInitialize)(this.Notepad)).EndInit();
      ((ISupportInitialize)(this.pictureBox1)).EndInit();
      ((ISupportInitialize)(this.Calculadora)).EndInit();
      ((ISupportInitialize)(this.imgEstado)).EndInit();
      this.gbNombre.ResumeLayout(false);
      this.gbNombre.PerformLayout();
      ((ISupportInitialize)(this.Pen)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  } /*FIN Clase*/
}
