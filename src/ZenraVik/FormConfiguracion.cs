/*
 * A settings dialog that fills its controls from Global, lets the user choose title position, line
 * break, interface language and a box text per language, and exposes the choices through read-only
 * properties for the caller to read after it closes. Box text edits go into the list from
 * Global.TextosCajetin.Clonar(), held in TextosCajetin, and not into Global directly. The
 * constructor fills controls only after InitializeComponent has created them. The OK handler
 * stores nothing: it only warns when the chosen interface language differs from
 * Global.IdiomaUsuario.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace ZenraVik
{
    class FormConfiguracion : Form
    {
        /// <summary>
        /// Pairs a culture with its display text, so both combos can bind with DisplayMember
        /// "Texto" and ValueMember "Idioma".
        /// </summary>
        private class IdiomaItem
        {
            public IdiomaItem(CultureInfo ci, string texto)
            {
                Idioma = ci;
                Texto = texto;
            }
            /// <summary>
            /// A null name leaves Idioma null; an unknown name makes CultureInfo.GetCultureInfo
            /// throw CultureNotFoundException.
            /// </summary>
            public IdiomaItem(string nombre, string texto)
            {
                Texto = texto;
                if (nombre != null)
                {
                    Idioma = CultureInfo.GetCultureInfo(nombre);
                }
                else
                {
                    Idioma = null;
                }
            }
            /// <summary>
            /// Shows the culture's NativeName, so each language is listed in its own language.
            /// </summary>
            public IdiomaItem(string nombre)
            {
                Idioma = CultureInfo.GetCultureInfo(nombre);
                Texto = Idioma.NativeName;
            }

            public string Texto { get; set;}
            public CultureInfo Idioma { get; set; }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grPonerTitulo;
        private System.Windows.Forms.RadioButton rbDelante;
        private System.Windows.Forms.CheckBox chPonerTitulo;
        private System.Windows.Forms.CheckBox chSaltoLinea;
        private System.Windows.Forms.RadioButton rbDetras;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboIdioma;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbIdiomaTexto;
        private System.Windows.Forms.TextBox tbTextoCajetin;

        /// <summary>
        /// An unchecked title checkbox gives Ninguno whatever the radio buttons say; otherwise
        /// rbDelante gives Inicio and anything else gives Final.
        /// </summary>
        public PosicionTituloMergeField PonerTitulo
        {
            get
            {
                if (!chPonerTitulo.Checked)
                    return PosicionTituloMergeField.Ninguno;
                else
                {
                    if (rbDelante.Checked)
                        return PosicionTituloMergeField.Inicio;
                    else
                        return PosicionTituloMergeField.Final;
                }
            }
        }

		public bool SaltoLinea
		{
			get { return chSaltoLinea.Checked; }
		}

		internal ListaTextosCajetin TextosCajetin { get; private set; }
		
		/// <summary>
		/// Looks up the text by culture Name and gives "??" when no culture is selected or its Name
		/// is empty; for the neutral "es" and "eu" items, Name equals the two-letter code used as
		/// the key when writing.
		/// </summary>
		private string TextoCajetinActual
		{
			get 
			{ 
				CultureInfo idioma = cbIdiomaTexto.SelectedValue as CultureInfo;
				if (idioma != null)
				{
					if (!string.IsNullOrEmpty(idioma.Name))
					{
						return TextosCajetin[idioma.Name];
					}
				}
				return "??";
			}
		}

        public FormConfiguracion()
            : base()
        {
            this.InitializeComponent();

            // With Ninguno the checkbox stays unchecked and both radio buttons are disabled,
            // keeping the designer's rbDelante default.
            if (Global.PonerTitulo == PosicionTituloMergeField.Ninguno)
            {
                this.rbDelante.Enabled = false;
                this.rbDetras.Enabled = false;
            }
            else
            {
                this.chPonerTitulo.Checked = true;
                this.rbDelante.Checked = (Global.PonerTitulo == PosicionTituloMergeField.Inicio);
                this.rbDetras.Checked = (Global.PonerTitulo == PosicionTituloMergeField.Final);
            }

            List<IdiomaItem> idiomas = new List<IdiomaItem>(3);
            idiomas.Add(new IdiomaItem(CultureInfo.InvariantCulture, FormConfiguracion_Resources.Igual_que_en_MS_Windows));
            idiomas.Add(new IdiomaItem("es-ES"));
            idiomas.Add(new IdiomaItem("eu-ES"));

            this.cboIdioma.DataSource = idiomas;
            this.cboIdioma.DisplayMember = "Texto";
            this.cboIdioma.ValueMember = "Idioma";
            // A null user language selects the invariant item, which is listed with the "same as
            // Windows" text.
            this.cboIdioma.SelectedValue = (Global.IdiomaUsuario == null) ? CultureInfo.InvariantCulture : Global.IdiomaUsuario;
			this.chSaltoLinea.Checked = Global.SaltoLinea;

			// Edits go to this list so the caller can decide whether to keep them.
			this.TextosCajetin = Global.TextosCajetin.Clonar();
			
			List<IdiomaItem> idiomasTexto = new List<IdiomaItem>(2);
			idiomasTexto.Add(new IdiomaItem("es"));
			idiomasTexto.Add(new IdiomaItem("eu"));

			this.cbIdiomaTexto.DataSource = idiomasTexto;
			this.cbIdiomaTexto.DisplayMember = "Texto";
			this.cbIdiomaTexto.ValueMember = "Idioma";
			// Picks the text language that matches the interface language's two-letter code, e.g.
			// "eu-ES" selects "eu"; the invariant culture has an empty Name, so it falls back to
			// the first item, "es".
			if (cboIdioma.SelectedValue != null)
			{
				CultureInfo cultura = cboIdioma.SelectedValue as CultureInfo;
				if (!string.IsNullOrEmpty(cultura.Name))
				{
					this.cbIdiomaTexto.SelectedValue = idiomasTexto.Find(x => x.Idioma.TwoLetterISOLanguageName == cultura.TwoLetterISOLanguageName).Idioma;
				}
				else
				{
					this.cbIdiomaTexto.SelectedValue = idiomasTexto[0].Idioma;
				}
			}

			// Setting Text raises TextChanged, which writes the same text back under the selected
			// language.
			this.tbTextoCajetin.Text = TextoCajetinActual;
		}

        /// <summary>
        /// Keeps the position buttons usable only while a title is wanted.
        /// </summary>
        private void chPonerTitulo_CheckedChanged(object sender, EventArgs e)
        {
            this.rbDelante.Enabled = this.chPonerTitulo.Checked;
            this.rbDetras.Enabled = this.chPonerTitulo.Checked;
        }

        /// <summary>
        /// Turns the invariant item back into null, the inverse of the constructor's mapping.
        /// </summary>
        public CultureInfo Idioma
        {
            get
            {
                if (cboIdioma.SelectedValue.Equals(CultureInfo.InvariantCulture))
                    return null;
                else
                    return cboIdioma.SelectedValue as CultureInfo;
            }
        }

        /// <summary>
        /// A null choice counts as a change only if Global holds a language; the dialog still
        /// closes with OK through the button's DialogResult.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            bool cambioIdioma = false;
            if (Idioma == null)
            {
                cambioIdioma = (Global.IdiomaUsuario != null);
            }
            else
            {
                cambioIdioma = (!Idioma.Equals(Global.IdiomaUsuario));
            }

            if (cambioIdioma)
            {
                MessageBox.Show(FormConfiguracion_Resources.Ha_modificado_el_idioma_actual_Los_cambios_no_se_mostrarán_hasta_que_reinicie_la_aplicación);
            }
        }

		/// <summary>
		/// Reloads the box so it always shows the text of the selected language.
		/// </summary>
		private void cbIdiomaTexto_SelectedIndexChanged(object sender, EventArgs e)
		{
			tbTextoCajetin.Text = TextoCajetinActual;
		}

		/// <summary>
		/// Stores each edit at once under the selected language's two-letter code, so switching
		/// language keeps what was typed.
		/// </summary>
		private void tbTextoCajetin_TextChanged(object sender, EventArgs e)
		{
			CultureInfo idioma = cbIdiomaTexto.SelectedValue as CultureInfo;
			if (idioma != null)
			{
				if (!string.IsNullOrEmpty(idioma.TwoLetterISOLanguageName))
				{
					this.TextosCajetin[idioma.TwoLetterISOLanguageName] = tbTextoCajetin.Text;
				}
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfiguracion));
            this.grPonerTitulo = new System.Windows.Forms.GroupBox();
            this.rbDetras = new System.Windows.Forms.RadioButton();
            this.rbDelante = new System.Windows.Forms.RadioButton();
            this.chPonerTitulo = new System.Windows.Forms.CheckBox();
            this.chSaltoLinea = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cboIdioma = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbIdiomaTexto = new System.Windows.Forms.ComboBox();
            this.tbTextoCajetin = new System.Windows.Forms.TextBox();
            this.grPonerTitulo.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grPonerTitulo
            // 
            this.grPonerTitulo.Controls.Add(this.rbDetras);
            this.grPonerTitulo.Controls.Add(this.rbDelante);
            this.grPonerTitulo.Controls.Add(this.chPonerTitulo);
            resources.ApplyResources(this.grPonerTitulo, "grPonerTitulo");
            this.grPonerTitulo.Name = "grPonerTitulo";
            this.grPonerTitulo.TabStop = false;
            // 
            // rbDetras
            // 
            resources.ApplyResources(this.rbDetras, "rbDetras");
            this.rbDetras.Name = "rbDetras";
            this.rbDetras.UseVisualStyleBackColor = true;
            // 
            // rbDelante
            // 
            resources.ApplyResources(this.rbDelante, "rbDelante");
            this.rbDelante.Checked = true;
            this.rbDelante.Name = "rbDelante";
            this.rbDelante.TabStop = true;
            this.rbDelante.UseVisualStyleBackColor = true;
            // 
            // chPonerTitulo
            // 
            resources.ApplyResources(this.chPonerTitulo, "chPonerTitulo");
            this.chPonerTitulo.Name = "chPonerTitulo";
            this.chPonerTitulo.UseVisualStyleBackColor = true;
            this.chPonerTitulo.CheckedChanged += new System.EventHandler(this.chPonerTitulo_CheckedChanged);
            // 
            // chSaltoLinea
            // 
            resources.ApplyResources(this.chSaltoLinea, "chSaltoLinea");
            this.chSaltoLinea.Name = "chSaltoLinea";
			this.chSaltoLinea.Tag = "Aplicar salto de linea al insertar una variable o fórmula";
            this.chSaltoLinea.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cboIdioma
            // 
            this.cboIdioma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIdioma.FormattingEnabled = true;
            resources.ApplyResources(this.cboIdioma, "cboIdioma");
            this.cboIdioma.Name = "cboIdioma";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbIdiomaTexto);
            this.groupBox1.Controls.Add(this.tbTextoCajetin);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbIdiomaTexto
            // 
            this.cbIdiomaTexto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIdiomaTexto.FormattingEnabled = true;
            resources.ApplyResources(this.cbIdiomaTexto, "cbIdiomaTexto");
            this.cbIdiomaTexto.Name = "cbIdiomaTexto";
            this.cbIdiomaTexto.SelectedIndexChanged += new System.EventHandler(this.cbIdiomaTexto_SelectedIndexChanged);
            // 
            // tbTextoCajetin
            // 
            resources.ApplyResources(this.tbTextoCajetin, "tbTextoCajetin");
            this.tbTextoCajetin.Name = "tbTextoCajetin";
            this.tbTextoCajetin.TextChanged += new System.EventHandler(this.tbTextoCajetin_TextChanged);
            // 
            // FormConfiguracion
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cboIdioma);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.chSaltoLinea);
            this.Controls.Add(this.grPonerTitulo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConfiguracion";
            this.grPonerTitulo.ResumeLayout(false);
            this.grPonerTitulo.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
