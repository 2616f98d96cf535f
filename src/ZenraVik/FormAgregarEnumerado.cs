/*
 * Dialog that lets the user pick an enumeration, one of its items and a set of languages, then
 * writes that item into the active Word document at the selection. Picking an enumeration fills
 * the item grid and the list of option variables bound to it. Picking an item rebuilds the checked
 * language list, and the selected language shows the stored code, title and description. On OK the
 * content goes in either as literal text read through BBDD or as merge fields that name template
 * formulas created through Global. That content is laid out one after another, in text columns or
 * in a table, and the layout calls must start at index 0, which builds the section or table that
 * the later languages fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using ZenraVik.Properties;
using RENBEREX.Dallara;
using RENBEREX.Dallara.Combinacion;
using Word = Microsoft.Office.Interop.Word;

namespace ZenraVik
{
  internal class FormAgregarEnumerado : Form
  {
    // Fields
    private IContainer components;
    private Button cmdBajarIdioma;
    private Button cmdCancelar;
    private Button cmdOK;
    private Button cmdSubirIdioma;
    private System.Windows.Forms.CheckBox cbxDependienteVariable;
    private System.Windows.Forms.CheckBox cbxMostrarCodigo;
    private System.Windows.Forms.CheckBox cbxMostrarDescripcion;
    private System.Windows.Forms.CheckBox cbxMostrarTitulo;
    private CheckedListBox cbxList;
    private ComboBox ddlDependienteVariable;
    private ComboBox ddlEnumerados;
    private DataGridViewTextBoxColumn dgwEnumItems_ColIDItem;
    private DataGridViewTextBoxColumn dgwEnumItems_ColIDTitulo;
    private DataGridViewTextBoxColumn dgwEnumItems_ColItemVal;
    private DataGridView dgwEnumItems;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    private GroupBox groupBox3;
    private GroupBox groupBox4;
    private GroupBox groupBox5;
    private GroupBox groupBox6;
    private Label label1;
    private Label label2;
    private Label label3;
    private Label label4;
    private Label label5;
    private Label label6;
    private Label label7;
    private Label label8;
    /// <summary>
    /// Set by ddlEnumerados_SelectedIndexChanged and read with .Value by every BBDD lookup on
    /// items, so those lookups need an enumeration to be selected.
    /// </summary>
    private int? IDEnumSeleccion;
    /// <summary>
    /// Set from the IDItem column of the selected grid row and cleared when the grid has no
    /// selection; cbxList_SelectedIndexChanged and text-mode OK read it with .Value.
    /// </summary>
    private short? IDItemSeleccion;
    private PictureBox pictureBox1;
    private RadioButton radFormatoColumnas;
    private RadioButton radFormatoSeguido;
    private RadioButton radFormatoTabla;
    private RadioButton radGenerarComoFormula;
    private RadioButton radGenerarComoTexto;
    private TextBox txtCodigo;
    private TextBox txtDescripcion;
    private TextBox txtIdioma;
    private TextBox txtPrefijoFormula;
    private TextBox txtTitulo;

    /// <summary>
    /// Shared between successive table-layout calls: the call with index 0 creates it, and each
    /// later index writes into its own column, so the calls must run in index order from 0.
    /// </summary>
    private Microsoft.Office.Interop.Word.Table TempTabla;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.ToolTip toolTip1;

    public FormAgregarEnumerado()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Layout, texts and sizes come from the form's resource file, while event wiring, default
    /// checks and grid binding are set here. Seguido and Formula start checked, and title and
    /// description are shown by default. Layout is suspended on every container before any setting
    /// is applied and resumed after, so positions are worked out once.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAgregarEnumerado));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      this.cmdCancelar = new System.Windows.Forms.Button();
      this.cmdOK = new System.Windows.Forms.Button();
      this.ddlEnumerados = new System.Windows.Forms.ComboBox();
      this.dgwEnumItems = new System.Windows.Forms.DataGridView();
      this.dgwEnumItems_ColIDItem = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dgwEnumItems_ColItemVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dgwEnumItems_ColIDTitulo = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.txtCodigo = new System.Windows.Forms.TextBox();
      this.txtTitulo = new System.Windows.Forms.TextBox();
      this.txtDescripcion = new System.Windows.Forms.TextBox();
      this.cbxList = new System.Windows.Forms.CheckedListBox();
      this.cbxMostrarTitulo = new System.Windows.Forms.CheckBox();
      this.cbxMostrarDescripcion = new System.Windows.Forms.CheckBox();
      this.cbxMostrarCodigo = new System.Windows.Forms.CheckBox();
      this.radGenerarComoFormula = new System.Windows.Forms.RadioButton();
      this.radGenerarComoTexto = new System.Windows.Forms.RadioButton();
      this.radFormatoColumnas = new System.Windows.Forms.RadioButton();
      this.radFormatoTabla = new System.Windows.Forms.RadioButton();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.radFormatoSeguido = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.label8 = new System.Windows.Forms.Label();
      this.txtPrefijoFormula = new System.Windows.Forms.TextBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.cmdBajarIdioma = new System.Windows.Forms.Button();
      this.cmdSubirIdioma = new System.Windows.Forms.Button();
      this.label6 = new System.Windows.Forms.Label();
      this.txtIdioma = new System.Windows.Forms.TextBox();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.groupBox6 = new System.Windows.Forms.GroupBox();
      this.ddlDependienteVariable = new System.Windows.Forms.ComboBox();
      this.cbxDependienteVariable = new System.Windows.Forms.CheckBox();
      this.label7 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.dgwEnumItems)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.panel1.SuspendLayout();
      this.groupBox5.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.groupBox6.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdCancelar
      // 
      resources.ApplyResources(this.cmdCancelar, "cmdCancelar");
      this.cmdCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancelar.Name = "cmdCancelar";
      this.toolTip1.SetToolTip(this.cmdCancelar, resources.GetString("cmdCancelar.ToolTip"));
      this.cmdCancelar.UseVisualStyleBackColor = true;
      this.cmdCancelar.Click += new System.EventHandler(this.cmdCancelar_Click);
      // 
      // cmdOK
      // 
      resources.ApplyResources(this.cmdOK, "cmdOK");
      this.cmdOK.Name = "cmdOK";
      this.toolTip1.SetToolTip(this.cmdOK, resources.GetString("cmdOK.ToolTip"));
      this.cmdOK.UseVisualStyleBackColor = true;
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      // 
      // ddlEnumerados
      // 
      resources.ApplyResources(this.ddlEnumerados, "ddlEnumerados");
      this.ddlEnumerados.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ddlEnumerados.FormattingEnabled = true;
      this.ddlEnumerados.Name = "ddlEnumerados";
      this.toolTip1.SetToolTip(this.ddlEnumerados, resources.GetString("ddlEnumerados.ToolTip"));
      this.ddlEnumerados.SelectedIndexChanged += new System.EventHandler(this.ddlEnumerados_SelectedIndexChanged);
      // 
      // dgwEnumItems
      // 
      resources.ApplyResources(this.dgwEnumItems, "dgwEnumItems");
      this.dgwEnumItems.AllowUserToAddRows = false;
      this.dgwEnumItems.AllowUserToDeleteRows = false;
      this.dgwEnumItems.AllowUserToResizeRows = false;
      this.dgwEnumItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dgwEnumItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgwEnumItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgwEnumItems_ColIDItem,
            this.dgwEnumItems_ColItemVal,
            this.dgwEnumItems_ColIDTitulo});
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Info;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F);
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgwEnumItems.DefaultCellStyle = dataGridViewCellStyle1;
      this.dgwEnumItems.MultiSelect = false;
      this.dgwEnumItems.Name = "dgwEnumItems";
      this.dgwEnumItems.ReadOnly = true;
      this.dgwEnumItems.RowHeadersVisible = false;
      this.dgwEnumItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgwEnumItems.ShowEditingIcon = false;
      this.toolTip1.SetToolTip(this.dgwEnumItems, resources.GetString("dgwEnumItems.ToolTip"));
      this.dgwEnumItems.SelectionChanged += new System.EventHandler(this.dgwEnumItems_SelectionChanged);
      // 
      // dgwEnumItems_ColIDItem
      // 
      this.dgwEnumItems_ColIDItem.DataPropertyName = "IDItem";
      resources.ApplyResources(this.dgwEnumItems_ColIDItem, "dgwEnumItems_ColIDItem");
      this.dgwEnumItems_ColIDItem.Name = "dgwEnumItems_ColIDItem";
      this.dgwEnumItems_ColIDItem.ReadOnly = true;
      // 
      // dgwEnumItems_ColItemVal
      // 
      this.dgwEnumItems_ColItemVal.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.dgwEnumItems_ColItemVal.DataPropertyName = "ItemVal";
      resources.ApplyResources(this.dgwEnumItems_ColItemVal, "dgwEnumItems_ColItemVal");
      this.dgwEnumItems_ColItemVal.Name = "dgwEnumItems_ColItemVal";
      this.dgwEnumItems_ColItemVal.ReadOnly = true;
      // 
      // dgwEnumItems_ColIDTitulo
      // 
      this.dgwEnumItems_ColIDTitulo.DataPropertyName = "Titulo";
      resources.ApplyResources(this.dgwEnumItems_ColIDTitulo, "dgwEnumItems_ColIDTitulo");
      this.dgwEnumItems_ColIDTitulo.Name = "dgwEnumItems_ColIDTitulo";
      this.dgwEnumItems_ColIDTitulo.ReadOnly = true;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      this.toolTip1.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
      // 
      // txtCodigo
      // 
      resources.ApplyResources(this.txtCodigo, "txtCodigo");
      this.txtCodigo.Name = "txtCodigo";
      this.txtCodigo.ReadOnly = true;
      this.toolTip1.SetToolTip(this.txtCodigo, resources.GetString("txtCodigo.ToolTip"));
      // 
      // txtTitulo
      // 
      resources.ApplyResources(this.txtTitulo, "txtTitulo");
      this.txtTitulo.Name = "txtTitulo";
      this.txtTitulo.ReadOnly = true;
      this.toolTip1.SetToolTip(this.txtTitulo, resources.GetString("txtTitulo.ToolTip"));
      // 
      // txtDescripcion
      // 
      resources.ApplyResources(this.txtDescripcion, "txtDescripcion");
      this.txtDescripcion.Name = "txtDescripcion";
      this.txtDescripcion.ReadOnly = true;
      this.toolTip1.SetToolTip(this.txtDescripcion, resources.GetString("txtDescripcion.ToolTip"));
      // 
      // cbxList
      // 
      resources.ApplyResources(this.cbxList, "cbxList");
      this.cbxList.BackColor = System.Drawing.SystemColors.Control;
      this.cbxList.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.cbxList.FormattingEnabled = true;
      this.cbxList.Name = "cbxList";
      this.toolTip1.SetToolTip(this.cbxList, resources.GetString("cbxList.ToolTip"));
      this.cbxList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.cbxList_ItemCheck);
      this.cbxList.SelectedIndexChanged += new System.EventHandler(this.cbxList_SelectedIndexChanged);
      // 
      // cbxMostrarTitulo
      // 
      resources.ApplyResources(this.cbxMostrarTitulo, "cbxMostrarTitulo");
      this.cbxMostrarTitulo.Checked = true;
      this.cbxMostrarTitulo.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbxMostrarTitulo.Name = "cbxMostrarTitulo";
      this.toolTip1.SetToolTip(this.cbxMostrarTitulo, resources.GetString("cbxMostrarTitulo.ToolTip"));
      this.cbxMostrarTitulo.UseVisualStyleBackColor = true;
      // 
      // cbxMostrarDescripcion
      // 
      resources.ApplyResources(this.cbxMostrarDescripcion, "cbxMostrarDescripcion");
      this.cbxMostrarDescripcion.Checked = true;
      this.cbxMostrarDescripcion.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbxMostrarDescripcion.Name = "cbxMostrarDescripcion";
      this.toolTip1.SetToolTip(this.cbxMostrarDescripcion, resources.GetString("cbxMostrarDescripcion.ToolTip"));
      this.cbxMostrarDescripcion.UseVisualStyleBackColor = true;
      // 
      // cbxMostrarCodigo
      // 
      resources.ApplyResources(this.cbxMostrarCodigo, "cbxMostrarCodigo");
      this.cbxMostrarCodigo.Name = "cbxMostrarCodigo";
      this.toolTip1.SetToolTip(this.cbxMostrarCodigo, resources.GetString("cbxMostrarCodigo.ToolTip"));
      this.cbxMostrarCodigo.UseVisualStyleBackColor = true;
      // 
      // radGenerarComoFormula
      // 
      resources.ApplyResources(this.radGenerarComoFormula, "radGenerarComoFormula");
      this.radGenerarComoFormula.Checked = true;
      this.radGenerarComoFormula.Name = "radGenerarComoFormula";
      this.radGenerarComoFormula.TabStop = true;
      this.toolTip1.SetToolTip(this.radGenerarComoFormula, resources.GetString("radGenerarComoFormula.ToolTip"));
      this.radGenerarComoFormula.UseVisualStyleBackColor = true;
      this.radGenerarComoFormula.CheckedChanged += new System.EventHandler(this.radGenerarComoFormula_CheckedChanged);
      // 
      // radGenerarComoTexto
      // 
      resources.ApplyResources(this.radGenerarComoTexto, "radGenerarComoTexto");
      this.radGenerarComoTexto.Name = "radGenerarComoTexto";
      this.toolTip1.SetToolTip(this.radGenerarComoTexto, resources.GetString("radGenerarComoTexto.ToolTip"));
      this.radGenerarComoTexto.UseVisualStyleBackColor = true;
      this.radGenerarComoTexto.EnabledChanged += new System.EventHandler(this.radGenerarComoTexto_EnabledChanged);
      // 
      // radFormatoColumnas
      // 
      resources.ApplyResources(this.radFormatoColumnas, "radFormatoColumnas");
      this.radFormatoColumnas.Image = global::ZenraVik.Properties.Resources.word_columnas90px;
      this.radFormatoColumnas.Name = "radFormatoColumnas";
      this.toolTip1.SetToolTip(this.radFormatoColumnas, resources.GetString("radFormatoColumnas.ToolTip"));
      this.radFormatoColumnas.UseVisualStyleBackColor = true;
      // 
      // radFormatoTabla
      // 
      resources.ApplyResources(this.radFormatoTabla, "radFormatoTabla");
      this.radFormatoTabla.Image = global::ZenraVik.Properties.Resources.word_tabla90px;
      this.radFormatoTabla.Name = "radFormatoTabla";
      this.toolTip1.SetToolTip(this.radFormatoTabla, resources.GetString("radFormatoTabla.ToolTip"));
      this.radFormatoTabla.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.radFormatoColumnas);
      this.groupBox1.Controls.Add(this.radFormatoSeguido);
      this.groupBox1.Controls.Add(this.radFormatoTabla);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      this.toolTip1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
      // 
      // radFormatoSeguido
      // 
      resources.ApplyResources(this.radFormatoSeguido, "radFormatoSeguido");
      this.radFormatoSeguido.Checked = true;
      this.radFormatoSeguido.Image = global::ZenraVik.Properties.Resources.word_seguido90px;
      this.radFormatoSeguido.Name = "radFormatoSeguido";
      this.radFormatoSeguido.TabStop = true;
      this.toolTip1.SetToolTip(this.radFormatoSeguido, resources.GetString("radFormatoSeguido.ToolTip"));
      this.radFormatoSeguido.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.label8);
      this.groupBox2.Controls.Add(this.txtPrefijoFormula);
      this.groupBox2.Controls.Add(this.radGenerarComoTexto);
      this.groupBox2.Controls.Add(this.radGenerarComoFormula);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      this.toolTip1.SetToolTip(this.groupBox2, resources.GetString("groupBox2.ToolTip"));
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      this.toolTip1.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
      // 
      // txtPrefijoFormula
      // 
      resources.ApplyResources(this.txtPrefijoFormula, "txtPrefijoFormula");
      this.txtPrefijoFormula.Name = "txtPrefijoFormula";
      this.toolTip1.SetToolTip(this.txtPrefijoFormula, resources.GetString("txtPrefijoFormula.ToolTip"));
      this.txtPrefijoFormula.Validating += new System.ComponentModel.CancelEventHandler(this.txtPrefijoFormula_Validating);
      // 
      // groupBox3
      // 
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Controls.Add(this.cbxMostrarTitulo);
      this.groupBox3.Controls.Add(this.cbxMostrarCodigo);
      this.groupBox3.Controls.Add(this.cbxMostrarDescripcion);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.TabStop = false;
      this.toolTip1.SetToolTip(this.groupBox3, resources.GetString("groupBox3.ToolTip"));
      // 
      // groupBox4
      // 
      resources.ApplyResources(this.groupBox4, "groupBox4");
      this.groupBox4.Controls.Add(this.panel1);
      this.groupBox4.Controls.Add(this.cbxList);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.TabStop = false;
      this.toolTip1.SetToolTip(this.groupBox4, resources.GetString("groupBox4.ToolTip"));
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.cmdBajarIdioma);
      this.panel1.Controls.Add(this.cmdSubirIdioma);
      this.panel1.Name = "panel1";
      this.toolTip1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
      // 
      // cmdBajarIdioma
      // 
      resources.ApplyResources(this.cmdBajarIdioma, "cmdBajarIdioma");
      this.cmdBajarIdioma.Image = global::ZenraVik.Properties.Resources.arrow_medium_down;
      this.cmdBajarIdioma.Name = "cmdBajarIdioma";
      this.toolTip1.SetToolTip(this.cmdBajarIdioma, resources.GetString("cmdBajarIdioma.ToolTip"));
      this.cmdBajarIdioma.UseVisualStyleBackColor = true;
      this.cmdBajarIdioma.Click += new System.EventHandler(this.cmdBajarIdioma_Click);
      // 
      // cmdSubirIdioma
      // 
      resources.ApplyResources(this.cmdSubirIdioma, "cmdSubirIdioma");
      this.cmdSubirIdioma.Image = global::ZenraVik.Properties.Resources.arrow_medium_up;
      this.cmdSubirIdioma.Name = "cmdSubirIdioma";
      this.toolTip1.SetToolTip(this.cmdSubirIdioma, resources.GetString("cmdSubirIdioma.ToolTip"));
      this.cmdSubirIdioma.UseVisualStyleBackColor = true;
      this.cmdSubirIdioma.Click += new System.EventHandler(this.cmdSubirIdioma_Click);
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      this.toolTip1.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
      // 
      // txtIdioma
      // 
      resources.ApplyResources(this.txtIdioma, "txtIdioma");
      this.txtIdioma.Name = "txtIdioma";
      this.txtIdioma.ReadOnly = true;
      this.toolTip1.SetToolTip(this.txtIdioma, resources.GetString("txtIdioma.ToolTip"));
      // 
      // groupBox5
      // 
      resources.ApplyResources(this.groupBox5, "groupBox5");
      this.groupBox5.Controls.Add(this.txtDescripcion);
      this.groupBox5.Controls.Add(this.txtIdioma);
      this.groupBox5.Controls.Add(this.label2);
      this.groupBox5.Controls.Add(this.label6);
      this.groupBox5.Controls.Add(this.label3);
      this.groupBox5.Controls.Add(this.label5);
      this.groupBox5.Controls.Add(this.txtCodigo);
      this.groupBox5.Controls.Add(this.txtTitulo);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.TabStop = false;
      this.toolTip1.SetToolTip(this.groupBox5, resources.GetString("groupBox5.ToolTip"));
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Image = global::ZenraVik.Properties.Resources.notepad_32;
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      this.toolTip1.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
      // 
      // groupBox6
      // 
      resources.ApplyResources(this.groupBox6, "groupBox6");
      this.groupBox6.Controls.Add(this.ddlDependienteVariable);
      this.groupBox6.Controls.Add(this.cbxDependienteVariable);
      this.groupBox6.Controls.Add(this.label7);
      this.groupBox6.Controls.Add(this.pictureBox1);
      this.groupBox6.Controls.Add(this.label1);
      this.groupBox6.Controls.Add(this.ddlEnumerados);
      this.groupBox6.Controls.Add(this.dgwEnumItems);
      this.groupBox6.Name = "groupBox6";
      this.groupBox6.TabStop = false;
      this.toolTip1.SetToolTip(this.groupBox6, resources.GetString("groupBox6.ToolTip"));
      // 
      // ddlDependienteVariable
      // 
      resources.ApplyResources(this.ddlDependienteVariable, "ddlDependienteVariable");
      this.ddlDependienteVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ddlDependienteVariable.FormattingEnabled = true;
      this.ddlDependienteVariable.Name = "ddlDependienteVariable";
      this.toolTip1.SetToolTip(this.ddlDependienteVariable, resources.GetString("ddlDependienteVariable.ToolTip"));
      // 
      // cbxDependienteVariable
      // 
      resources.ApplyResources(this.cbxDependienteVariable, "cbxDependienteVariable");
      this.cbxDependienteVariable.Name = "cbxDependienteVariable";
      this.toolTip1.SetToolTip(this.cbxDependienteVariable, resources.GetString("cbxDependienteVariable.ToolTip"));
      this.cbxDependienteVariable.UseVisualStyleBackColor = true;
      this.cbxDependienteVariable.CheckedChanged += new System.EventHandler(this.cbxDependienteVariable_CheckedChanged);
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      this.toolTip1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
      // 
      // FormAgregarEnumerado
      // 
      this.AcceptButton = this.cmdOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cmdCancelar;
      this.Controls.Add(this.groupBox6);
      this.Controls.Add(this.groupBox5);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox4);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.cmdOK);
      this.Controls.Add(this.cmdCancelar);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormAgregarEnumerado";
      this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.Load += new System.EventHandler(this.FormAgregarEnumerado_Load);
      ((System.ComponentModel.ISupportInitialize)(this.dgwEnumItems)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.groupBox6.ResumeLayout(false);
      this.groupBox6.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Checking the box moves the dialog to variable-driven output: the variable list becomes
    /// usable, and text mode is disabled because its content is a fixed value. The prefix is
    /// rebuilt, so it switches between CodEnum+ItemVal and CodEnum+variable name.
    /// </summary>
    private void cbxDependienteVariable_CheckedChanged(object sender, EventArgs e)
    {
      this.ddlDependienteVariable.Enabled = this.cbxDependienteVariable.Checked;
      // Disabling the text option raises radGenerarComoTexto_EnabledChanged, which moves a checked
      // text choice over to formula.
      this.radGenerarComoTexto.Enabled = !this.cbxDependienteVariable.Checked;

      RegenerarPrefijoFormula();
    }

    /// <summary>
    /// ItemCheck is raised before the new state is stored, so CheckedItems.Count still holds the
    /// old count and is adjusted by hand. Example: one item checked and the user unchecks it, so 1
    /// becomes 0 and OK is disabled.
    /// </summary>
    private void cbxList_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      int numMarcados = this.cbxList.CheckedItems.Count;

      if (e.CurrentValue != e.NewValue)
      {
        if (e.NewValue == CheckState.Checked)
          numMarcados++;
        else
          numMarcados--;
      }
      this.cmdOK.Enabled = (numMarcados > 0);
    }

    /// <summary>
    /// Shows the selected language's version of the selected item and enables the move arrows by
    /// position. Example: with 3 languages and index 0 selected, down is enabled and up is not.
    /// </summary>
    private void cbxList_SelectedIndexChanged(object sender, EventArgs e)
    {
      IdiomaItem Idioma = this.cbxList.SelectedItem as IdiomaItem;
      if (Idioma != null)
      {
        // Needs both IDEnumSeleccion and IDItemSeleccion to hold values, which
        // dgwEnumItems_SelectionChanged ensures before it fills this list.
        DataRow row = BBDD.DRObtenEnumItem(this.IDEnumSeleccion.Value, this.IDItemSeleccion.Value, Idioma.ID);
        this.txtCodigo.Text = row["ItemVal"] as string;
        this.txtDescripcion.Text = row["TextoLargo"] as string;
        this.txtTitulo.Text = row["Titulo"] as string;
        this.txtIdioma.Text = Idioma.Nombre;
        this.cmdBajarIdioma.Enabled = (this.cbxList.SelectedIndex < (this.cbxList.Items.Count - 1));
        this.cmdSubirIdioma.Enabled = (this.cbxList.SelectedIndex > 0);
      }
      else
      {
        this.cmdBajarIdioma.Enabled = false;
        this.cmdSubirIdioma.Enabled = false;
        this.txtCodigo.Text = "";
        this.txtDescripcion.Text = "";
        this.txtTitulo.Text = "";
        this.txtIdioma.Text = "";
      }
    }

    /// <summary>
    /// Setting SelectedIndex afterwards raises cbxList_SelectedIndexChanged, which refreshes the
    /// fields and the arrow buttons for the new position.
    /// </summary>
    private void cmdBajarIdioma_Click(object sender, EventArgs e)
    {
      int selectedIndex = this.cbxList.SelectedIndex;
      // Check If next item index is available
      if (selectedIndex >= 0 && selectedIndex < this.cbxList.Items.Count - 1)
      {
        // store the selected item and its checked state
        object oTemp = this.cbxList.Items[selectedIndex];
        // Removing and inserting the item drops its check mark, so the state is saved here and put
        // back after the move.
        bool bTemp = this.cbxList.GetItemChecked(selectedIndex);
        // move the selected item one position down
        this.cbxList.Items.RemoveAt(selectedIndex);
        this.cbxList.Items.Insert(selectedIndex + 1, oTemp);
        // keep it selected and restore its checked state
        this.cbxList.SelectedIndex = selectedIndex + 1;
        this.cbxList.SetItemChecked(selectedIndex + 1, bTemp);
      }
    }

    private void cmdCancelar_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// The same CheckedItems order is used for the loop index, so the order set with the arrow
    /// buttons decides which column each language lands in.
    /// </summary>
    private void cmdOK_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      var documento = Global.WordApp.ActiveDocument;
      string CodEnum = (this.ddlEnumerados.SelectedItem as DataRowView).Row["CodEnum"] as string;
      // Clears the current selection so the generated content replaces any selected text rather
      // than going in beside it.
      Global.WordApp.Selection.Text = "";
      int count = this.cbxList.CheckedItems.Count;
      if (this.radGenerarComoTexto.Checked)
      {
        // In text mode the code comes from the grid row and is the same in every language, while
        // title and description are read per language from BBDD. A row must be selected in the
        // grid.
        string ItemVal = (dgwEnumItems.SelectedRows[0].DataBoundItem as DataRowView).Row["ItemVal"] as string;
        for (int i = 0; i < count; i++)
        {
          IdiomaItem Idioma = this.cbxList.CheckedItems[i] as IdiomaItem;
          // obtiene los datos en cada idioma
          DataRow row = BBDD.DRObtenEnumItem(this.IDEnumSeleccion.Value, this.IDItemSeleccion.Value, Idioma.ID);
          string sItemVal = this.cbxMostrarCodigo.Checked ? ItemVal : null;
          string sTextLargo = this.cbxMostrarDescripcion.Checked ? row["TextoLargo"] as string : null;
          string sTitulo = this.cbxMostrarTitulo.Checked ? row["Titulo"] as string : null;
          InsertarContenido(i, count, this.cbxMostrarCodigo.Checked ? sItemVal : null, this.cbxMostrarTitulo.Checked ? sTitulo : null, this.cbxMostrarDescripcion.Checked ? sTextLargo : null);
        }
      }
      else if (this.radGenerarComoFormula.Checked)
      {
        // A single base formula resolves the enumeration item, and each checked language and shown
        // field then gets its own formula derived from it.
        MngFormulaPlantilla formulaBase;
        if (this.cbxDependienteVariable.Checked)
        {
          MngVariable elementoDependienteVar = (this.ddlDependienteVariable.SelectedItem as ComboBoxItem<MngVariable>).Valor;
          // The variable is copied into the template before the base formula refers to it by name.
          Global.PlantillaAñadirVariableDesdeBiblioteca(elementoDependienteVar);
          formulaBase = AñadirFormulaBase(this.txtPrefijoFormula.Text, CodEnum, elementoDependienteVar);
        }
        else
        {
          string ItemVal = (dgwEnumItems.SelectedRows[0].DataBoundItem as DataRowView).Row["ItemVal"] as string;
          formulaBase = AñadirFormulaBase(this.txtPrefijoFormula.Text, CodEnum, ItemVal);
        }

        for (int i = 0; i < count; i++)
        {
          IdiomaItem Idioma = this.cbxList.CheckedItems[i] as IdiomaItem;
          string sItemVal = null;
          string sTextoLargo = null;
          string sTitulo = null;
          if (this.cbxMostrarCodigo.Checked)
          {
            // Only the formula's generated name is kept, because that name becomes the merge field
            // text inserted into the document.
            sItemVal = AñadirFormula(formulaBase, Idioma, TipoCampoItemEnum.ItemVal).Nombre;
          }
          if (this.cbxMostrarTitulo.Checked)
          {
            sTitulo = AñadirFormula(formulaBase, Idioma, TipoCampoItemEnum.Titulo).Nombre;
          }
          if (this.cbxMostrarDescripcion.Checked)
          {
            sTextoLargo = AñadirFormula(formulaBase, Idioma, TipoCampoItemEnum.TextoLargo).Nombre;
          }
          InsertarContenidoFormula(i, count, this.cbxMostrarCodigo.Checked ? sItemVal : null, this.cbxMostrarTitulo.Checked ? sTitulo : null, this.cbxMostrarDescripcion.Checked ? sTextoLargo : null);

        }
      }
      this.Close();
    }

    /// <summary>
    /// Genero una formula pero no la inserto
    /// Genero una fórmula de nombre prefijo
    /// que devuelve el texto de el item con codigo
    /// elementoDependienteVar.Nombre
    /// </summary>
    /// <param name="prefijo"></param>
    /// <param name="CodEnum"></param>
    /// <param name="elementoDependienteVar">
    /// es el nombre de una variable de enumerado 
    /// </param>
    /// <returns></returns>
    private MngFormulaPlantilla AñadirFormulaBase(string prefijo, string CodEnum, MngVariable elementoDependienteVar)
    {
      // The variable name is placed in the indexer without quotes, so the item is picked by the
      // variable's value when the formula is evaluated. Example: CodEnum COLOR and variable
      // VarColor give Entorno.Enums["COLOR"][VarColor].
      MngFormulaPlantilla formulaBase = new MngFormulaPlantilla(Global.PlantillaActiva.ID, null);
      // The prefix is passed through GenerarNombreUnicoFormula, so a name that already exists in
      // ColeccionFormulasP gets a different, unused name.
      formulaBase.Nombre = Global.ColeccionFormulasP.GenerarNombreUnicoFormula(prefijo, "_");
      formulaBase.Formula = string.Format(@"Entorno.Enums[""{0}""][{1}]", CodEnum, elementoDependienteVar.Nombre);
      formulaBase.Descripcion = string.Format(FormAgregarEnumerado_Resources.Fórmula_generada_de_forma_automática_para_obtener_el_elemento_con_el_código_almacenado_en_la_variable_1_del_enumerado_0, CodEnum, elementoDependienteVar.Nombre);
      Global.SyncFormula(formulaBase, false);
      return formulaBase;
    }

    /// <summary>
    /// Genera una formula pero no la inserta.
    /// </summary>
    /// <param name="prefijo"></param>
    /// <param name="CodEnum"></param>
    /// <param name="elemento"></param>
    /// <returns></returns>
    private MngFormulaPlantilla AñadirFormulaBase(string prefijo, string CodEnum, string elemento)
    {
      // Same as the variable overload, but the item code is quoted as a fixed key. Example: COLOR
      // and ROJO give Entorno.Enums["COLOR"]["ROJO"].
      MngFormulaPlantilla nueva = new MngFormulaPlantilla(Global.PlantillaActiva.ID, null);

      nueva.Nombre = Global.ColeccionFormulasP.GenerarNombreUnicoFormula(prefijo, "_");
      nueva.Formula = string.Format(@"Entorno.Enums[""{0}""][""{1}""]", CodEnum, elemento);
      nueva.Descripcion = string.Format(FormAgregarEnumerado_Resources.Fórmula_generada_de_forma_automática_para_obtener_el_elemento_1_del_enumerado_0, CodEnum, elemento);
      Global.SyncFormula(nueva, false);
      return nueva;
    }


    /// <summary>
    /// Builds a formula that reads one field of the base formula's result, in one language. The
    /// name is the base name, then the ISO code with its first letter in upper case, then the field
    /// name. Example: base COLORROJO, ISO es and Titulo give COLORROJOEsTitulo before the
    /// unique-name step. The neutral entry has ID -1 and gets neither the ISO part in its name nor
    /// the indexer.
    /// </summary>
    private MngFormulaPlantilla AñadirFormula(MngFormulaPlantilla formulaBase, IdiomaItem idioma, TipoCampoItemEnum tipoCampo)
    {
      MngFormulaPlantilla formulaResult = new MngFormulaPlantilla(Global.PlantillaActiva.ID, null);

      // Enum member names are written straight into both the formula name and the member access,
      // so renaming a TipoCampoItemEnum member changes every generated formula.
      string tipoCampoNombre = Enum.GetName(typeof(TipoCampoItemEnum), tipoCampo);
      var formulaResultNombre = formulaBase.Nombre;
      if (idioma.ID >= 0)
      {
        formulaResultNombre += char.ToUpper(idioma.ISO[0]) + idioma.ISO.Substring(1);
      }
      formulaResultNombre += tipoCampoNombre;
      formulaResult.Nombre = Global.ColeccionFormulasP.GenerarNombreUnicoFormula(formulaResultNombre, "_");
      string formulaResultFormula = formulaBase.Nombre;
      // The language indexer is added for every real language, as the name is, so the neutral
      // entry reads the field straight from the base formula. Example: ESTA["es"].Titulo against
      // ESTA.Titulo.
      if (idioma.ID >= 0)
      {
        formulaResultFormula += "[\"" + idioma.ISO + "\"]";
      }
      formulaResultFormula += "." + tipoCampoNombre;
      formulaResult.Formula = formulaResultFormula;
      formulaResult.Descripcion = string.Format(FormAgregarEnumerado_Resources.Fórmula_generada_automáticamente_para_obtener_el_campo_0_en_el_idioma_1_de_la_formula_2, tipoCampoNombre, idioma.Nombre, formulaResult.Nombre);
      Global.SyncFormula(formulaResult, false);
      return formulaResult;
    }

    /// <summary>
    /// Mirrors InsertarContenido, but puts merge fields named after formulas where that method
    /// types literal text. The order is always code, then title, then description, and any null or
    /// empty argument is skipped.
    /// </summary>
    private void InsertarContenidoFormula(int index, int total, string ItemValFormula, string TituloFormula, string TextoLargoFormula)
    {
      object breakType = WdBreakType.wdSectionBreakContinuous;
      object beggining = WdCollapseDirection.wdCollapseStart;
      object end = WdCollapseDirection.wdCollapseEnd;
      object columnBreak = WdBreakType.wdColumnBreak;
      if (this.radFormatoSeguido.Checked)
      {
        if (!string.IsNullOrEmpty(ItemValFormula))
        {
          // The field text is the formula name, and the field is inserted at the current selection
          // before a paragraph mark moves the cursor past it.
          Global.WordApp.ActiveDocument.Fields.Add(Global.WordApp.Selection.Range, WdFieldType.wdFieldMergeField, ItemValFormula, true);
          Global.WordApp.Selection.TypeParagraph();
        }
        if (!string.IsNullOrEmpty(TituloFormula))
        {
          Global.WordApp.ActiveDocument.Fields.Add(Global.WordApp.Selection.Range, WdFieldType.wdFieldMergeField, TituloFormula, true);
          Global.WordApp.Selection.TypeParagraph();
        }
        if (!string.IsNullOrEmpty(TextoLargoFormula))
        {
          Global.WordApp.ActiveDocument.Fields.Add(Global.WordApp.Selection.Range, WdFieldType.wdFieldMergeField, TextoLargoFormula, true);
          Global.WordApp.Selection.TypeParagraph();
        }
      }
      else if (this.radFormatoColumnas.Checked)
      {
        // The first language opens a region bounded by two continuous section breaks and justifies
        // the span recorded after the first break. Each later language adds a column break and one
        // more text column, so the column count ends up equal to the number of checked languages.
        if (index == 0)
        {
          Global.WordApp.Selection.InsertBreak(ref breakType);
          int startP = Global.WordApp.Selection.Range.Start;
          int endP = Global.WordApp.Selection.Range.End;
          Global.WordApp.Selection.Collapse(ref end);
          Global.WordApp.Selection.InsertBreak(ref breakType);
          Global.WordApp.Selection.Collapse(ref end);
          Global.WordApp.Selection.SetRange(startP, endP);
          Global.WordApp.Selection.FormattedText.Paragraphs.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
        }
        else
        {
          Global.WordApp.Selection.Collapse(ref end);
          Global.WordApp.Selection.InsertBreak(ref columnBreak);
          Global.WordApp.Selection.Collapse(ref end);
          Global.WordApp.Selection.PageSetup.TextColumns.Add(Missing.Value, Missing.Value, Missing.Value);
        }
        if (!string.IsNullOrEmpty(ItemValFormula))
        {
          Global.WordApp.ActiveDocument.Fields.Add(Global.WordApp.Selection.Range, WdFieldType.wdFieldMergeField, ItemValFormula, true);
          Global.WordApp.Selection.TypeParagraph();
        }
        if (!string.IsNullOrEmpty(TituloFormula))
        {
          Global.WordApp.ActiveDocument.Fields.Add(Global.WordApp.Selection.Range, WdFieldType.wdFieldMergeField, TituloFormula, true);
          Global.WordApp.Selection.TypeParagraph();
        }
        if (!string.IsNullOrEmpty(TextoLargoFormula))
        {
          Global.WordApp.ActiveDocument.Fields.Add(Global.WordApp.Selection.Range, WdFieldType.wdFieldMergeField, TextoLargoFormula, true);
          Global.WordApp.Selection.TypeParagraph();
        }
      }
      else if (this.radFormatoTabla.Checked)
      {
        if (index == 0)
        {
          // The row count comes from the fields passed for the first language, and the column
          // count is the number of checked languages. Example: code and title shown with 3
          // languages gives a 2x3 table.
          int filas = ((string.IsNullOrEmpty(ItemValFormula) ? 0 : 1)
            + (string.IsNullOrEmpty(TituloFormula) ? 0 : 1)
            + (string.IsNullOrEmpty(TextoLargoFormula) ? 0 : 1));
          int columnas = total;
          object defaultTableBehavior = WdDefaultTableBehavior.wdWord9TableBehavior;
          object autoFitBehavior = WdAutoFitBehavior.wdAutoFitFixed;
          this.TempTabla = Global.WordApp.Selection.Tables.Add(Global.WordApp.Selection.Range, filas, columnas, ref defaultTableBehavior, ref autoFitBehavior);
        }
        int fila = 1;
        int columna = index + 1;
        try
        {
          // Each language fills its own column from row 1 downward, moving one row per field it
          // writes.
          if (!string.IsNullOrEmpty(ItemValFormula))
          {
            Word.Range celda = this.TempTabla.Cell(fila, columna).Range;
            // Collapsing to the cell start puts the field inside the cell instead of over the
            // cell's end mark.
            celda.Collapse(ref beggining);
            Global.WordApp.ActiveDocument.Fields.Add(celda, WdFieldType.wdFieldMergeField, ItemValFormula, true);
            fila++;
          }
          if (!string.IsNullOrEmpty(TituloFormula))
          {
            Word.Range celda = this.TempTabla.Cell(fila, columna).Range;
            celda.Collapse(ref beggining);
            Global.WordApp.ActiveDocument.Fields.Add(celda, WdFieldType.wdFieldMergeField, TituloFormula, true);
            fila++;
          }
          if (!string.IsNullOrEmpty(TextoLargoFormula))
          {
            Word.Range celda = this.TempTabla.Cell(fila, columna).Range;
            celda.Collapse(ref beggining);
            Global.WordApp.ActiveDocument.Fields.Add(celda, WdFieldType.wdFieldMergeField, TextoLargoFormula, true);
            fila++;
          }
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Writes literal text per language in the layout picked by the Formato radio buttons. Fields
    /// are written in the order code, title, description, and null or empty values are left out.
    /// </summary>
    private void InsertarContenido(int index, int total, string ItemVal, string Titulo, string TextoLargo)
    {
      object breakType = WdBreakType.wdSectionBreakContinuous;
      object end = WdCollapseDirection.wdCollapseEnd;
      object columnBreak = WdBreakType.wdColumnBreak;
      if (this.radFormatoSeguido.Checked)
      {
        if (!string.IsNullOrEmpty(ItemVal))
        {
          Global.WordApp.Selection.TypeText(ItemVal);
          Global.WordApp.Selection.TypeParagraph();
        }
        if (!string.IsNullOrEmpty(Titulo))
        {
          Global.WordApp.Selection.TypeText(Titulo);
          Global.WordApp.Selection.TypeParagraph();
        }
        if (!string.IsNullOrEmpty(TextoLargo))
        {
          Global.WordApp.Selection.TypeText(TextoLargo);
          Global.WordApp.Selection.TypeParagraph();
        }
      }
      else if (this.radFormatoColumnas.Checked)
      {
        if (index == 0)
        {
          // Same section and column handling as InsertarContenidoFormula, with typed text taking
          // the place of fields.
          Global.WordApp.Selection.InsertBreak(ref breakType);
          int startP = Global.WordApp.Selection.Range.Start;
          int endP = Global.WordApp.Selection.Range.End;
          Global.WordApp.Selection.Collapse(ref end);
          Global.WordApp.Selection.InsertBreak(ref breakType);
          Global.WordApp.Selection.Collapse(ref end);
          Global.WordApp.Selection.SetRange(startP, endP);
          Global.WordApp.Selection.FormattedText.Paragraphs.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
        }
        else
        {
          Global.WordApp.Selection.Collapse(ref end);
          Global.WordApp.Selection.InsertBreak(ref columnBreak);
          Global.WordApp.Selection.Collapse(ref end);
          Global.WordApp.Selection.PageSetup.TextColumns.Add(Missing.Value, Missing.Value, Missing.Value);
        }
        if (!string.IsNullOrEmpty(ItemVal))
        {
          Global.WordApp.Selection.TypeText(ItemVal);
          Global.WordApp.Selection.TypeParagraph();
        }
        if (!string.IsNullOrEmpty(Titulo))
        {
          Global.WordApp.Selection.TypeText(Titulo);
          Global.WordApp.Selection.TypeParagraph();
        }
        if (!string.IsNullOrEmpty(TextoLargo))
        {
          Global.WordApp.Selection.TypeText(TextoLargo);
          Global.WordApp.Selection.TypeParagraph();
        }
      }
      else if (this.radFormatoTabla.Checked)
      {
        if (index == 0)
        {
          int filas = ((string.IsNullOrEmpty(ItemVal) ? 0 : 1)
            + (string.IsNullOrEmpty(Titulo) ? 0 : 1)
            + (string.IsNullOrEmpty(TextoLargo) ? 0 : 1));
          int columnas = total;
          object defaultTableBehavior = WdDefaultTableBehavior.wdWord9TableBehavior;
          object autoFitBehavior = WdAutoFitBehavior.wdAutoFitFixed;
          this.TempTabla = Global.WordApp.Selection.Tables.Add(Global.WordApp.Selection.Range, filas, columnas, ref defaultTableBehavior, ref autoFitBehavior);
        }
        int fila = 1;
        int columna = index + 1;
        if (!string.IsNullOrEmpty(ItemVal))
        {
          // Assigning Range.Text replaces the whole content of the cell, so each cell receives
          // exactly one value.
          this.TempTabla.Rows[fila].Cells[columna].Range.Text = ItemVal;
          fila++;
        }
        if (!string.IsNullOrEmpty(Titulo))
        {
          this.TempTabla.Rows[fila].Cells[columna].Range.Text = Titulo;
          fila++;
        }
        if (!string.IsNullOrEmpty(TextoLargo))
        {
          this.TempTabla.Rows[fila].Cells[columna].Range.Text = TextoLargo;
          fila++;
        }
      }
    }

    /// <summary>
    /// Rebuilds the language list for the newly selected item while keeping checks and the selected
    /// language, matched by language ID. Languages return in the order of the BBDD table, so
    /// reordering done with the arrow buttons is not carried over.
    /// </summary>
    private void dgwEnumItems_SelectionChanged(object sender, EventArgs e)
    {
      if (this.dgwEnumItems.SelectedRows.Count > 0)
      {
        DataRowView boundItem = this.dgwEnumItems.SelectedRows[0].DataBoundItem as DataRowView;
        // The unboxing cast needs the IDItem column to be Int16, and any other stored type throws
        // here.
        this.IDItemSeleccion = (short)boundItem.Row["IDItem"];
        string ItemVal = boundItem.Row["ItemVal"] as string;
        DataTable dtIdiomas = BBDD.DTListaEnumItemsIdiomas(this.IDEnumSeleccion.Value, this.IDItemSeleccion.Value);
        this.cbxList.DisplayMember = "Nombre";
        this.cbxList.ValueMember = "ID";
        List<int> idsMarcados = null;
        IdiomaItem idiomaSeleccionado = null;
        bool restaurarSeleccion = false;
        // An empty list means this is the first item shown, so there are no checks to carry over.
        if (this.cbxList.Items.Count > 0)
        {
          idsMarcados = new List<int>();
          idiomaSeleccionado = this.cbxList.SelectedItem as IdiomaItem;
          IEnumerator enumerator = this.cbxList.CheckedItems.GetEnumerator();
          while (enumerator.MoveNext())
          {
            IdiomaItem current = (IdiomaItem)enumerator.Current;
            idsMarcados.Add(current.ID);
          }
          restaurarSeleccion = true;
          this.cbxList.Items.Clear();
        }
        // The neutral entry always comes first with ID -1, and AñadirFormula leaves out the
        // language part for any ID below 0.
        this.cbxList.Items.Add(new IdiomaItem()
        {
          ID = -1,
          Nombre = "Neutro"
        });
        foreach (DataRow row in dtIdiomas.Rows)
        {
          this.cbxList.Items.Add(new IdiomaItem()
          {
            ID = (short)row["ID"],
            Nombre = (string)row["Nombre"]
          });
        }
        if (restaurarSeleccion)
        {
          for (int i = 0; i < this.cbxList.Items.Count; i++)
          {
            int idIdioma = (this.cbxList.Items[i] as IdiomaItem).ID;
            if ((idiomaSeleccionado != null) && (idiomaSeleccionado.ID == idIdioma))
            {
              this.cbxList.SetSelected(i, true);
            }
            if (idsMarcados.Contains(idIdioma))
            {
              // Setting checks here raises cbxList_ItemCheck, so OK's enabled state follows the
              // checks that were restored.
              this.cbxList.SetItemChecked(i, true);
            }
          }
        }
        // When no earlier selection matched, the first entry is selected so the detail fields show
        // something.
        if (this.cbxList.SelectedIndex < 0)
        {
          this.cbxList.SelectedIndex = 0;
        }
      }
      else
      {
        this.cbxList.DataSource = null;
        this.cbxList.Items.Clear();
        this.IDItemSeleccion = null;
      }
      // Runs in both branches, so the prefix always matches the current selection.
      RegenerarPrefijoFormula();
    }

    private void ddlEnumerados_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.ddlEnumerados.SelectedItem != null)
      {
        // The stored ID feeds every later lookup for items and languages.
        this.IDEnumSeleccion = (int)(this.ddlEnumerados.SelectedItem as DataRowView).Row["IDEnum"];
        DataTable dt = BBDD.DTListaEnumItems(this.IDEnumSeleccion.Value, -1);
        // Only these three columns stay in the table, matching the DataPropertyName values of the
        // grid's columns.
        dt = BBDD.HelperFiltrarColumna(dt, new string[] { "IDItem", "ItemVal", "Titulo" });
        this.dgwEnumItems.DataSource = dt;

        //Buscar variables que accedan a este mismo enunmerado
        List<ComboBoxItem<MngVariable>> variables = Global.ListaVariables.FindAll(v => v.IDEnum == IDEnumSeleccion && v.Formato == FormatoVariable.Opciones).ConvertAll(v => new ComboBoxItem<MngVariable>(v.Nombre, v));
        if (variables.Count > 0)
        {
          this.ddlDependienteVariable.DataSource = variables;
          this.ddlDependienteVariable.SelectedIndex = 0;
          this.cbxDependienteVariable.Enabled = true;
        }
        else
        {
          this.ddlDependienteVariable.DataSource = null;
          this.ddlDependienteVariable.Items.Clear();
          // A placeholder string fills the list when no variable matches, and the checkbox is
          // disabled so that string is never cast to a variable.
          this.ddlDependienteVariable.Items.Add(FormAgregarEnumerado_Resources.No_hay_variables_con_esta_enumeración);
          this.ddlDependienteVariable.SelectedIndex = 0;
          this.cbxDependienteVariable.Enabled = false;
          // Unchecking raises cbxDependienteVariable_CheckedChanged, which enables text mode again
          // and rebuilds the prefix.
          this.cbxDependienteVariable.Checked = false;
        }
      }
      else
      {
        this.IDEnumSeleccion = null;
        this.dgwEnumItems.DataSource = null;
      }
    }

    /// <summary>
    /// Builds the suggested prefix from the enumeration code plus the item code, or plus the
    /// variable name when the dependent box is checked. Example: COLOR with item ROJO gives
    /// COLORROJO. Characters not allowed in formulas are removed before a unique name is requested.
    /// </summary>
    private void RegenerarPrefijoFormula()
    {
      string prefijo = (this.ddlEnumerados.SelectedItem as DataRowView).Row["CodEnum"] as string;
      if (!this.cbxDependienteVariable.Checked)
      {
        if (this.dgwEnumItems.SelectedRows.Count > 0)
        {

          DataRowView filaSeleccionada = this.dgwEnumItems.SelectedRows[0].DataBoundItem as DataRowView;
          string ItemVal = filaSeleccionada.Row["ItemVal"] as string;
          prefijo += ItemVal;
        }
      }
      else
      {
        prefijo += (this.ddlDependienteVariable.SelectedItem as ComboBoxItem<MngVariable>).Valor.Nombre;
      }
      prefijo = Global.FiltrarCaracteresNoValidosFormula(prefijo);
      this.txtPrefijoFormula.Text = Global.ColeccionFormulasP.GenerarNombreUnicoFormula(prefijo, "_");
    }

    private void FormAgregarEnumerado_Load(object sender, EventArgs e)
    {
      DataTable lista = BBDD.DTListaEnums();
      // Añadimos una columna mostrando CodEnum y Nombre
      DataColumn concatColumn = lista.Columns.Add("DisplayMember");
      concatColumn.DataType = typeof(string);
      concatColumn.Expression = "CodEnum + ': ' + NombreEnum";


      // Binding the list selects its first row, which raises ddlEnumerados_SelectedIndexChanged
      // and fills the grid and the variable list.
      this.ddlEnumerados.DataSource = lista;
      this.ddlEnumerados.DisplayMember = "DisplayMember";
      this.ddlEnumerados.ValueMember = "IDEnum";

      if (Global.TipoDocActivo == TipoDocActivo.Documento)
      {
        // For a plain document only text output is offered. Checking text clears formula in the
        // same group, which disables the prefix box.
        this.radGenerarComoTexto.Checked = true;
        this.radGenerarComoFormula.Enabled = false;
      }
    }

    private void lblFormula_Click(object sender, EventArgs e)
    {
      // Checking the radio raises radGenerarComoFormula_CheckedChanged, which enables the prefix
      // box.
      this.radGenerarComoFormula.Checked = true;
    }

    private void lblTextos_Click(object sender, EventArgs e)
    {
      this.radGenerarComoTexto.Checked = true;
    }

    private void radGenerarComoFormula_CheckedChanged(object sender, EventArgs e)
    {
      this.txtPrefijoFormula.Enabled = this.radGenerarComoFormula.Checked;
    }

    private void radGenerarComoTexto_EnabledChanged(object sender, EventArgs e)
    {
      // Moves the choice to formula when text is disabled while still checked, so generation never
      // stays in a mode that is switched off.
      if (!this.radGenerarComoTexto.Enabled && this.radGenerarComoTexto.Checked)
      {
        this.radGenerarComoTexto.Checked = false;
        this.radGenerarComoFormula.Checked = true;
      }
    }

    /// <summary>
    /// Mirror of cmdBajarIdioma_Click: the saved check state is restored after the item moves up
    /// one place.
    /// </summary>
    private void cmdSubirIdioma_Click(object sender, EventArgs e)
    {
      int selectedIndex = this.cbxList.SelectedIndex;
      if ((selectedIndex > 0) && (selectedIndex < this.cbxList.Items.Count))
      {
        object oTemp = this.cbxList.Items[selectedIndex];
        bool bTemp = this.cbxList.GetItemChecked(selectedIndex);
        this.cbxList.Items.RemoveAt(selectedIndex);
        this.cbxList.Items.Insert(selectedIndex - 1, oTemp);
        this.cbxList.SelectedIndex = selectedIndex - 1;
        this.cbxList.SetItemChecked(selectedIndex - 1, bTemp);
      }
    }

    /// <summary>
    /// Checks run in order: empty, then invalid characters, then an existing name. The
    /// existing-name check overrides any earlier message and swaps in a unique name. Any message
    /// cancels the focus change, so the user stays in the box.
    /// </summary>
    private void txtPrefijoFormula_Validating(object sender, CancelEventArgs e)
    {
      // Once the form has a DialogResult, validation is skipped, so closing does not stop on a
      // prefix message.
      if (this.DialogResult != DialogResult.None) return;
      string prefijoFiltrado = Global.FiltrarCaracteresNoValidosFormula(this.txtPrefijoFormula.Text);
      string mensajeValidacion = null;
      if (this.txtPrefijoFormula.Text.Trim().Length == 0)
      {
        mensajeValidacion = FormAgregarEnumerado_Resources.El_prefijo_no_puede_estar_vacío;
      }
      else if (this.txtPrefijoFormula.Text != prefijoFiltrado)
      {
        mensajeValidacion = FormAgregarEnumerado_Resources.El_prefijo_de_la_fórmula_contiene_caracteres_no_válidosnSolo_están_permitidosn1_AZn2_azn3_09n4__;
      }
      if (Global.ColeccionFormulasP.ExisteNombreFormula(this.txtPrefijoFormula.Text))
      {
        mensajeValidacion = string.Format(FormAgregarEnumerado_Resources.El_prefijo_0_ya_existe_en_la_base_de_datos_Se_va_a_generar_uno_nuevo_no_repetido_a_partir_del_prefijo_actual, this.txtPrefijoFormula.Text);
        this.txtPrefijoFormula.Text = Global.ColeccionFormulasP.GenerarNombreUnicoFormula(this.txtPrefijoFormula.Text, "_");
      }
      if (mensajeValidacion != null)
      {
        MessageBox.Show(mensajeValidacion, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        e.Cancel = true;
      }
      else
      {
        e.Cancel = false;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Fields of an enumeration item that can be turned into formulas. Member names are used as
    /// text in generated formulas.
    /// </summary>
    private enum TipoCampoItemEnum
    {
      Titulo,
      TextoLargo,
      ItemVal
    }
  }
}
