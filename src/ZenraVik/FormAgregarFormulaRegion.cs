/*
 * Shows a modal choice between two ways of inserting a formula tied to a region, plain or
 * table-style. The caller shows the dialog, checks that it closed with OK, then reads Formato,
 * which is derived from the radio buttons at the moment it is read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenraVik
{
    internal class FormAgregarFormulaRegion : Form
    {
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private ErrorProvider Errores;
        private RadioButton radFormatoTabla;
        private RadioButton radFormatoSinFormato;
        private FlowLayoutPanel flowLayoutPanel3;
        private Panel panel2;

        /// <summary>
        /// Only radFormatoTabla is tested, so every other state maps to SinFormato, the option
        /// checked by default.
        /// </summary>
        public FormatoFormulasRegion Formato
        {
            get
            {
                return this.radFormatoTabla.Checked
                    ? FormatoFormulasRegion.Tabla
                    : FormatoFormulasRegion.SinFormato;
            }
        }

        public FormAgregarFormulaRegion()
        {
            InitializeComponent();
        }

        private void FormAgregarFormulaRegion_Load(object sender, EventArgs e)
        {

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The designer also assigns DialogResult on this button, so setting it here and
            // closing keeps the outcome consistent.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Disposing the container also releases the ErrorProvider created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAgregarFormulaRegion));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.Errores = new System.Windows.Forms.ErrorProvider(this.components);
            this.radFormatoSinFormato = new System.Windows.Forms.RadioButton();
            this.radFormatoTabla = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.Errores)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Errores.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error"));
            this.Errores.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
            this.Errores.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Errores.SetError(this.buttonOK, resources.GetString("buttonOK.Error"));
            this.Errores.SetIconAlignment(this.buttonOK, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonOK.IconAlignment"))));
            this.Errores.SetIconPadding(this.buttonOK, ((int)(resources.GetObject("buttonOK.IconPadding"))));
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // Errores
            // 
            this.Errores.ContainerControl = this;
            resources.ApplyResources(this.Errores, "Errores");
            // 
            // radFormatoSinFormato
            // 
            resources.ApplyResources(this.radFormatoSinFormato, "radFormatoSinFormato");
            this.radFormatoSinFormato.Checked = true;
            this.Errores.SetError(this.radFormatoSinFormato, resources.GetString("radFormatoSinFormato.Error"));
            this.Errores.SetIconAlignment(this.radFormatoSinFormato, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radFormatoSinFormato.IconAlignment"))));
            this.Errores.SetIconPadding(this.radFormatoSinFormato, ((int)(resources.GetObject("radFormatoSinFormato.IconPadding"))));
            this.radFormatoSinFormato.Image = global::ZenraVik.Properties.Resources.InsertarFormulaConRegionEnFormatoSin;
            this.radFormatoSinFormato.Name = "radFormatoSinFormato";
            this.radFormatoSinFormato.TabStop = true;
            this.radFormatoSinFormato.UseVisualStyleBackColor = true;
            // 
            // radFormatoTabla
            // 
            resources.ApplyResources(this.radFormatoTabla, "radFormatoTabla");
            this.Errores.SetError(this.radFormatoTabla, resources.GetString("radFormatoTabla.Error"));
            this.Errores.SetIconAlignment(this.radFormatoTabla, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radFormatoTabla.IconAlignment"))));
            this.Errores.SetIconPadding(this.radFormatoTabla, ((int)(resources.GetObject("radFormatoTabla.IconPadding"))));
            this.radFormatoTabla.Image = global::ZenraVik.Properties.Resources.InsertarFormulaConRegionEnFormatoTabla;
            this.radFormatoTabla.Name = "radFormatoTabla";
            this.radFormatoTabla.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel3.Controls.Add(this.buttonOK);
            this.Errores.SetError(this.flowLayoutPanel3, resources.GetString("flowLayoutPanel3.Error"));
            this.Errores.SetIconAlignment(this.flowLayoutPanel3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flowLayoutPanel3.IconAlignment"))));
            this.Errores.SetIconPadding(this.flowLayoutPanel3, ((int)(resources.GetObject("flowLayoutPanel3.IconPadding"))));
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.radFormatoSinFormato);
            this.panel2.Controls.Add(this.radFormatoTabla);
            this.Errores.SetError(this.panel2, resources.GetString("panel2.Error"));
            this.Errores.SetIconAlignment(this.panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel2.IconAlignment"))));
            this.Errores.SetIconPadding(this.panel2, ((int)(resources.GetObject("panel2.IconPadding"))));
            this.panel2.Name = "panel2";
            // 
            // FormAgregarFormulaRegion
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.flowLayoutPanel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAgregarFormulaRegion";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormAgregarFormulaRegion_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Errores)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Indica el comportamiento que tendrá la inserción. En 'SinFormato' la fórmula corresponderá
        /// exclusivamente con la región sin alteraciones o comportamientos adicionales, mientras que
        /// en 'Tabla' será muy similar, con la diferencia de que en ella se producirán cambios ajustando
        /// filas hacia arriba o abajo en caso de exceder los topes de la tabla
        /// </summary>
        public enum FormatoFormulasRegion
        {
            SinFormato = 0,
            Tabla = 1
        }
    }
}
