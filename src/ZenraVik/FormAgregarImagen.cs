/*
 * A dialog for picking a stored image, setting its output size in millimetres and its dpi, and
 * inserting it into the active document either as image bytes or as a merge field backed by a new
 * template formula. Checking a type radio button clears the view and refills it from a database
 * table, turning each row into an item with a decoded thumbnail. Selecting an item enables the
 * size and insert groups and fills them from that item. The two Propagar flags, set on Enter and
 * cleared on Leave, let only the box being edited drive the aspect-ratio sync. This stops a value
 * set in code on the other box from being synced back again. On OK, GenerarCodigoFormula builds
 * the formula text, which is either run to get bytes or saved as a formula.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZenraVik
{
    internal class FormAgregarImagen : Form
    {
        /// <summary>
        /// True only while nudAlto has focus. While it is true, a height change recomputes the
        /// width, and the matching change on nudAncho does not recompute the height.
        /// </summary>
        private bool PropagarCambioEnAlto;
        private bool PropagarCambioEnAncho;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radTipoCategorias;
        private System.Windows.Forms.RadioButton radTipoTodos;
        private System.Windows.Forms.RadioButton radTipoLogos;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel1;
        private RENBEREX.Forms.ImagenesView imgView;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown nudAlto;
        private System.Windows.Forms.NumericUpDown nudAncho;
        private System.Windows.Forms.CheckBox cbxMantenerAspecto;
        private System.Windows.Forms.GroupBox grpTamañoSalida;
        private System.Windows.Forms.NumericUpDown nudDpi;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton radGenerarComoImagen;
        private System.Windows.Forms.RadioButton radGenerarComoFormula;
        private System.Windows.Forms.GroupBox grpInsertarComo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFormula;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancelar;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton cmdVerTile;
        private System.Windows.Forms.RadioButton cmdVerLargeIcon;
        private System.Windows.Forms.RadioButton cmdVerDetails;
        private System.Windows.Forms.ImageList ListaImagenesForm;

        public FormAgregarImagen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the view before reloading, so items of the previous type never remain. It
        /// requests thumbnails at the view's large image size, which InitializeComponent sets to 64
        /// x 64.
        /// </summary>
        private void CargarImagenes( BBDD.TipoListaImagenes tipo)
        {
            imgView.Clear();

            DataTable dt = BBDD.DTListaImagenes(imgView.TamañoImagenGrande.Width, imgView.TamañoImagenGrande.Height, tipo);
            var items = ParseImagenInfo(dt);
            imgView.AddItemRange(items);
        }

        private void CambiarVistaImagenes(View vista)
        {
            if (vista != imgView.View)
                imgView.View = vista;
        }

        private RENBEREX.Forms.ImaViewItem[] ParseImagenInfo(DataTable dt)
        {
            var lista = new List<RENBEREX.Forms.ImaViewItem>(dt.Rows.Count);
            foreach (DataRow row in dt.Rows)
            {
                //miniatura
                var miniatura = new RENBEREX.Forms.ImaViewItem();
                // These are unboxing casts, so each column must hold exactly that type (short,
                // int, DateTime); a DBNull there throws InvalidCastException. The "as string"
                // reads yield null for DBNull instead.
                miniatura.ID = (short)row["IDLogo"];
                miniatura.Codigo = row["CodLogo"] as string;
                miniatura.Ruta = row["Ruta"] as string;
                miniatura.Nombre = System.IO.Path.GetFileNameWithoutExtension(row["Ruta"] as string);
                miniatura.Descripcion = row["Descripcion"] as string;
                miniatura.TamañoPixels = new Size((int)row["pixelsX"], (int)row["pixelsY"]);
                miniatura.TamañoMM = new Size((int)row["mmX"], (int)row["mmY"]);
                miniatura.DpiX = (int)row["dpiX"];
                miniatura.DpiY = (int)row["dpiY"];
                miniatura.PixelFormat = (System.Drawing.Imaging.PixelFormat)row["pixelFormat"];
                miniatura.Fecha = (DateTime)row["Fecha"];
                // A null thumbnail column makes the MemoryStream constructor throw. GDI+ needs the
                // source stream to stay open for as long as the image is in use.
                System.IO.MemoryStream ms = new System.IO.MemoryStream(row["miniatura"] as byte[]);
                miniatura.Miniatura = Image.FromStream(ms, true, true);
                lista.Add(miniatura);
            }

            return lista.ToArray();
        }

        /// <summary>
        /// CheckedChanged fires for the button losing the check as well as the one gaining it, so
        /// the Checked test reloads the list only once per switch.
        /// </summary>
        private void radTipoCategorias_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
                CargarImagenes( BBDD.TipoListaImagenes.Categorias);
        }

        private void radTipoLogos_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
                CargarImagenes( BBDD.TipoListaImagenes.Sellos);
        }

        private void radTipoTodos_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
                CargarImagenes(BBDD.TipoListaImagenes.Todos);
        }

        private void imgView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Deselecting an item also raises this event; it counts as no selection.
            var info = e.IsSelected ? e.Item.Tag as RENBEREX.Forms.ImaViewItem : null;
            if (info != null)
            {
                grpTamañoSalida.Enabled = true;
                grpInsertarComo.Enabled = true;
                cmdOK.Enabled = true;

                // Setting Value outside the control's range (height 1..700, width 1..500, dpi
                // 0..200000) throws ArgumentOutOfRangeException. These assignments also raise
                // ValueChanged, but no sync happens unless the matching box has focus.
                nudAlto.Value = info.TamañoMM.Height;
                nudAncho.Value = info.TamañoMM.Width;
                nudDpi.Value = info.DpiX;

                // Suggested formula name, e.g. "Imagen_" plus the file name without extension,
                // passed through the same filter that txtFormula_Validating checks against.
                txtFormula.Text = Global.FiltrarCaracteresNoValidosFormula("Imagen_" + info.Nombre);
            }
            else
            {
                cmdOK.Enabled = false;
                grpTamañoSalida.Enabled = false;
                grpInsertarComo.Enabled = false;
                
            }
        }

        /// <summary>
        /// Makes the width follow the height using the selected image's stored millimetre ratio,
        /// truncated to whole millimetres. Example: an original of 40 x 20 mm with height 30 gives
        /// width (40 * 30) / 20 = 60. A result outside the 1..500 range of nudAncho is brought
        /// to the nearest end of it.
        /// </summary>
        private void SincRatioAncho()
        {
            var item = imgView.SelectedImaViewItem;
            nudAncho.Value = Math.Max(nudAncho.Minimum, Math.Min(nudAncho.Maximum, (int)((item.TamañoMM.Width * (double)nudAlto.Value) / (double)item.TamañoMM.Height)));
        }

        /// <summary>
        /// Mirror of SincRatioAncho. Example: an original of 40 x 20 mm with width 50 gives height
        /// (20 * 50) / 40 = 25, brought within 1..700.
        /// </summary>
        private void SincRatioAlto()
        {
            var item = imgView.SelectedImaViewItem;
            nudAlto.Value = Math.Max(nudAlto.Minimum, Math.Min(nudAlto.Maximum, (int)((item.TamañoMM.Height * (double)nudAncho.Value) / (double)item.TamañoMM.Width)));
        }

        private void nudAlto_ValueChanged(object sender, EventArgs e)
        {
            // Both conditions are needed. The checkbox turns the ratio on, and the flag limits
            // syncing to changes made while the user is in this box.
            if (cbxMantenerAspecto.Checked && PropagarCambioEnAlto)
                SincRatioAncho();
        }

        private void nudAncho_ValueChanged(object sender, EventArgs e)
        {
            if (cbxMantenerAspecto.Checked && PropagarCambioEnAncho)
                SincRatioAlto();
        }

        /// <summary>
        /// Recomputes the width once on leaving while the aspect is kept, then turns propagation
        /// off so later changes made in code are not echoed.
        /// </summary>
        private void nudAlto_Leave(object sender, EventArgs e)
        {
            if (cbxMantenerAspecto.Checked)
                SincRatioAncho();
            PropagarCambioEnAlto = false;
        }

        private void nudAncho_Leave(object sender, EventArgs e)
        {
            if (cbxMantenerAspecto.Checked)
                SincRatioAlto();
            PropagarCambioEnAncho = false;
        }

        /// <summary>
        /// Paired with nudAlto_Leave; the flag is true only for the span of the user's edit.
        /// </summary>
        private void nudAlto_Enter(object sender, EventArgs e)
        {
            PropagarCambioEnAlto = true;
        }

        private void nudAncho_Enter(object sender, EventArgs e)
        {
            PropagarCambioEnAncho = true;
        }

        private void radGenerarComoFormula_CheckedChanged(object sender, EventArgs e)
        {
            // While txtFormula is disabled, its Validating handler returns at once, so the name is
            // checked only in formula mode.
            txtFormula.Enabled = radGenerarComoFormula.Checked;
        }

        private void cmdCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmdVerLargeIcon_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
                CambiarVistaImagenes(View.LargeIcon);
        }

        private void cmdVerDetails_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
                CambiarVistaImagenes(View.Details);
        }

        private void cmdVerTile_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
                CambiarVistaImagenes(View.Tile);
        }

        /// <summary>
        /// Rejects a blank or whitespace-only name, and any name that the filter would change.
        /// Setting Cancel keeps focus in the box until the name is accepted.
        /// </summary>
        private void txtFormula_Validating(object sender, CancelEventArgs e)
        {
            if (!txtFormula.Enabled) return;
            var validstr = Global.FiltrarCaracteresNoValidosFormula(txtFormula.Text);
            if (txtFormula.Text.Trim().Length == 0)
            {
                MessageBox.Show(FormAgregarImagen_Resources.El_prefijo_no_puede_estar_vacío);
                e.Cancel = true;
            }
            else if (txtFormula.Text != validstr)
            {
                MessageBox.Show(FormAgregarImagen_Resources.El_prefijo_de_la_fórmula_contiene_caracteres_no_válidosnSolo_están_permitidosn1_AZn2_azn3_09n4__);
                e.Cancel = true;
            }
            else e.Cancel = false;
        }

        /// <summary>
        /// cmdOK has DialogResult OK, so a modal dialog closes after this handler whatever the
        /// outcome, including after the error message.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            var formula = GenerarCodigoFormula();
            if (radGenerarComoImagen.Checked)
            {
                // Runs the formula, which ends in ".Bytes" in this mode. Any result that is not a
                // byte array is reported as an error, and nothing is inserted.
                var imgBytes = BBDD.EjecutarFormulaObj(formula) as byte[];
                if (imgBytes != null)
                {
                    Global.DocAñadirImagen(imgBytes);
                }
                else
                {
                    MessageBox.Show(FormAgregarImagen_Resources.Se_ha_producido_un_error_al_generar_la_imagen_del_código_de_barras,
                        Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (radGenerarComoFormula.Checked)
            {
                // The new formula belongs to the active template. It is synced before the merge
                // field that refers to it is inserted.
                MngFormulaPlantilla nueva = new MngFormulaPlantilla(Global.PlantillaActiva.ID, null)
                {
                    Nombre = txtFormula.Text,
                    Formula = formula,
                    Descripcion = FormAgregarImagen_Resources.Fórmula_generada_automáticamente_para_generar_imágenes
                };

                Global.SyncFormula(nueva, false);
                Global.DocAñadirMergeField(nueva);
            }

            
        }

        /// <summary>
        /// Example: item ID 7, original 40 x 20 mm at 150 dpi on both axes, width changed to 60
        /// with the aspect kept (height 30), image mode gives
        /// "LogoDAL(7).Imagen.Miniatura(60,30,150).Bytes". With sizes and dpi untouched it gives
        /// "LogoDAL(7).Imagen.Bytes". An image whose vertical dpi differs from its horizontal dpi
        /// always gets the Miniatura part, since both are compared with the one dpi box. Returns
        /// null when no item is selected.
        /// </summary>
        private string GenerarCodigoFormula()
        {
            var info = imgView.SelectedImaViewItem;
            if (info != null)
            {
                var formula = "LogoDAL(" + info.ID + ").Imagen";
                //agregar propiedades si no son las mismas que las originales
                if ((info.TamañoMM.Width != nudAncho.Value || info.TamañoMM.Height != nudAlto.Value ||
                     info.DpiX != nudDpi.Value || info.DpiY != nudDpi.Value))
                {
                    formula += ".Miniatura(" + nudAncho.Value + "," + nudAlto.Value + "," + nudDpi.Value + ")";
                }

                if (radGenerarComoImagen.Checked)
                    formula += ".Bytes";

                return formula;
            }
            else
                return null;
        }

        private void FormAgregarImagen_Load(object sender, EventArgs e)
        {
            // In a plain document only direct image insertion is offered, so the formula option is
            // forced off and disabled.
            if (Global.TipoDocActivo == TipoDocActivo.Documento)
            {
                radGenerarComoImagen.Checked = true;
                radGenerarComoFormula.Enabled = false;
            }

        }

        private void nudDpi_Validating(object sender, CancelEventArgs e)
        {
            // nudDpi has no Minimum set, so 0 can be entered. It is replaced by 50 when the box is
            // validated.
            if (nudDpi.Value == 0)
                nudDpi.Value = 50;
        }

        /// <summary>
        /// Disposes the designer container, which holds ListaImagenesForm.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It sets the size ranges (height 1..700, width 1..500) with both
        /// defaulting to 20, dpi 150 in steps of 50, aspect keeping on, image mode and large-icon
        /// view preselected, and OK and Cancel as the form's accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAgregarImagen));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radTipoTodos = new System.Windows.Forms.RadioButton();
            this.ListaImagenesForm = new System.Windows.Forms.ImageList(this.components);
            this.radTipoLogos = new System.Windows.Forms.RadioButton();
            this.radTipoCategorias = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.imgView = new RENBEREX.Forms.ImagenesView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.nudAlto = new System.Windows.Forms.NumericUpDown();
            this.nudAncho = new System.Windows.Forms.NumericUpDown();
            this.cbxMantenerAspecto = new System.Windows.Forms.CheckBox();
            this.grpTamañoSalida = new System.Windows.Forms.GroupBox();
            this.nudDpi = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.radGenerarComoImagen = new System.Windows.Forms.RadioButton();
            this.radGenerarComoFormula = new System.Windows.Forms.RadioButton();
            this.grpInsertarComo = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtFormula = new System.Windows.Forms.TextBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancelar = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cmdVerTile = new System.Windows.Forms.RadioButton();
            this.cmdVerLargeIcon = new System.Windows.Forms.RadioButton();
            this.cmdVerDetails = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAncho)).BeginInit();
            this.grpTamañoSalida.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDpi)).BeginInit();
            this.grpInsertarComo.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radTipoTodos);
            this.groupBox1.Controls.Add(this.radTipoLogos);
            this.groupBox1.Controls.Add(this.radTipoCategorias);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radTipoTodos
            // 
            resources.ApplyResources(this.radTipoTodos, "radTipoTodos");
            this.radTipoTodos.ImageList = this.ListaImagenesForm;
            this.radTipoTodos.Name = "radTipoTodos";
            this.radTipoTodos.UseVisualStyleBackColor = true;
            this.radTipoTodos.CheckedChanged += new System.EventHandler(this.radTipoTodos_CheckedChanged);
            // 
            // ListaImagenesForm
            // 
            this.ListaImagenesForm.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ListaImagenesForm.ImageStream")));
            this.ListaImagenesForm.TransparentColor = System.Drawing.Color.Transparent;
            this.ListaImagenesForm.Images.SetKeyName(0, "vista_detalle.png");
            this.ListaImagenesForm.Images.SetKeyName(1, "vista_galeria.png");
            this.ListaImagenesForm.Images.SetKeyName(2, "vista_mosaico.png");
            this.ListaImagenesForm.Images.SetKeyName(3, "tipo_image.png");
            this.ListaImagenesForm.Images.SetKeyName(4, "tipo_sello.png");
            this.ListaImagenesForm.Images.SetKeyName(5, "tipo_categoria.png");
            this.ListaImagenesForm.Images.SetKeyName(6, "page_code.png");
            // 
            // radTipoLogos
            // 
            resources.ApplyResources(this.radTipoLogos, "radTipoLogos");
            this.radTipoLogos.ImageList = this.ListaImagenesForm;
            this.radTipoLogos.Name = "radTipoLogos";
            this.radTipoLogos.UseVisualStyleBackColor = true;
            this.radTipoLogos.CheckedChanged += new System.EventHandler(this.radTipoLogos_CheckedChanged);
            // 
            // radTipoCategorias
            // 
            resources.ApplyResources(this.radTipoCategorias, "radTipoCategorias");
            this.radTipoCategorias.ImageList = this.ListaImagenesForm;
            this.radTipoCategorias.Name = "radTipoCategorias";
            this.radTipoCategorias.UseVisualStyleBackColor = true;
            this.radTipoCategorias.CheckedChanged += new System.EventHandler(this.radTipoCategorias_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.imgView);
            this.panel2.Name = "panel2";
            // 
            // imgView
            // 
            resources.ApplyResources(this.imgView, "imgView");
            this.imgView.BackColor = System.Drawing.SystemColors.Info;
            this.imgView.Name = "imgView";
            this.imgView.TamañoImagenGrande = new System.Drawing.Size(64, 64);
            this.imgView.TamañoImagenPequeña = new System.Drawing.Size(16, 16);
            this.imgView.View = System.Windows.Forms.View.LargeIcon;
            this.imgView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.imgView_ItemSelectionChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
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
            // nudAlto
            // 
            resources.ApplyResources(this.nudAlto, "nudAlto");
            this.nudAlto.Maximum = new decimal(new int[] { 700, 0, 0, 0 });
            this.nudAlto.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAlto.Name = "nudAlto";
            this.nudAlto.Value = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudAlto.ValueChanged += new System.EventHandler(this.nudAlto_ValueChanged);
            this.nudAlto.Enter += new System.EventHandler(this.nudAlto_Enter);
            this.nudAlto.Leave += new System.EventHandler(this.nudAlto_Leave);
            // 
            // nudAncho
            // 
            resources.ApplyResources(this.nudAncho, "nudAncho");
            this.nudAncho.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudAncho.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAncho.Name = "nudAncho";
            this.nudAncho.Value = new decimal(new int[] { 20, 0, 0, 0 });
            this.nudAncho.ValueChanged += new System.EventHandler(this.nudAncho_ValueChanged);
            this.nudAncho.Enter += new System.EventHandler(this.nudAncho_Enter);
            this.nudAncho.Leave += new System.EventHandler(this.nudAncho_Leave);
            // 
            // cbxMantenerAspecto
            // 
            resources.ApplyResources(this.cbxMantenerAspecto, "cbxMantenerAspecto");
            this.cbxMantenerAspecto.Checked = true;
            this.cbxMantenerAspecto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxMantenerAspecto.Name = "cbxMantenerAspecto";
            this.cbxMantenerAspecto.UseVisualStyleBackColor = true;
            // 
            // grpTamañoSalida
            // 
            resources.ApplyResources(this.grpTamañoSalida, "grpTamañoSalida");
            this.grpTamañoSalida.Controls.Add(this.nudDpi);
            this.grpTamañoSalida.Controls.Add(this.label5);
            this.grpTamañoSalida.Controls.Add(this.cbxMantenerAspecto);
            this.grpTamañoSalida.Controls.Add(this.label7);
            this.grpTamañoSalida.Controls.Add(this.nudAncho);
            this.grpTamañoSalida.Controls.Add(this.label8);
            this.grpTamañoSalida.Controls.Add(this.nudAlto);
            this.grpTamañoSalida.Name = "grpTamañoSalida";
            this.grpTamañoSalida.TabStop = false;
            // 
            // nudDpi
            // 
            resources.ApplyResources(this.nudDpi, "nudDpi");
            this.nudDpi.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudDpi.Maximum = new decimal(new int[] { 200000, 0, 0, 0 });
            this.nudDpi.Name = "nudDpi";
            this.nudDpi.Value = new decimal(new int[] { 150, 0, 0, 0 });
            this.nudDpi.Validating += new System.ComponentModel.CancelEventHandler(this.nudDpi_Validating);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // radGenerarComoImagen
            // 
            resources.ApplyResources(this.radGenerarComoImagen, "radGenerarComoImagen");
            this.radGenerarComoImagen.Checked = true;
            this.radGenerarComoImagen.ImageList = this.ListaImagenesForm;
            this.radGenerarComoImagen.Name = "radGenerarComoImagen";
            this.radGenerarComoImagen.TabStop = true;
            this.radGenerarComoImagen.UseVisualStyleBackColor = true;
            // 
            // radGenerarComoFormula
            // 
            resources.ApplyResources(this.radGenerarComoFormula, "radGenerarComoFormula");
            this.radGenerarComoFormula.ImageList = this.ListaImagenesForm;
            this.radGenerarComoFormula.Name = "radGenerarComoFormula";
            this.radGenerarComoFormula.UseVisualStyleBackColor = true;
            this.radGenerarComoFormula.CheckedChanged += new System.EventHandler(this.radGenerarComoFormula_CheckedChanged);
            // 
            // grpInsertarComo
            // 
            resources.ApplyResources(this.grpInsertarComo, "grpInsertarComo");
            this.grpInsertarComo.Controls.Add(this.label6);
            this.grpInsertarComo.Controls.Add(this.txtFormula);
            this.grpInsertarComo.Controls.Add(this.radGenerarComoImagen);
            this.grpInsertarComo.Controls.Add(this.radGenerarComoFormula);
            this.grpInsertarComo.Name = "grpInsertarComo";
            this.grpInsertarComo.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtFormula
            // 
            resources.ApplyResources(this.txtFormula, "txtFormula");
            this.txtFormula.Name = "txtFormula";
            this.txtFormula.Validating += new System.ComponentModel.CancelEventHandler(this.txtFormula_Validating);
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancelar
            // 
            resources.ApplyResources(this.cmdCancelar, "cmdCancelar");
            this.cmdCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancelar.Name = "cmdCancelar";
            this.cmdCancelar.UseVisualStyleBackColor = true;
            this.cmdCancelar.Click += new System.EventHandler(this.cmdCancelar_Click);
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.cmdVerTile);
            this.groupBox5.Controls.Add(this.cmdVerLargeIcon);
            this.groupBox5.Controls.Add(this.cmdVerDetails);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // cmdVerTile
            // 
            resources.ApplyResources(this.cmdVerTile, "cmdVerTile");
            this.cmdVerTile.ImageList = this.ListaImagenesForm;
            this.cmdVerTile.Name = "cmdVerTile";
            this.cmdVerTile.UseVisualStyleBackColor = true;
            this.cmdVerTile.CheckedChanged += new System.EventHandler(this.cmdVerTile_CheckedChanged);
            // 
            // cmdVerLargeIcon
            // 
            resources.ApplyResources(this.cmdVerLargeIcon, "cmdVerLargeIcon");
            this.cmdVerLargeIcon.Checked = true;
            this.cmdVerLargeIcon.ImageList = this.ListaImagenesForm;
            this.cmdVerLargeIcon.Name = "cmdVerLargeIcon";
            this.cmdVerLargeIcon.TabStop = true;
            this.cmdVerLargeIcon.UseVisualStyleBackColor = true;
            this.cmdVerLargeIcon.CheckedChanged += new System.EventHandler(this.cmdVerLargeIcon_CheckedChanged);
            // 
            // cmdVerDetails
            // 
            resources.ApplyResources(this.cmdVerDetails, "cmdVerDetails");
            this.cmdVerDetails.ImageList = this.ListaImagenesForm;
            this.cmdVerDetails.Name = "cmdVerDetails";
            this.cmdVerDetails.UseVisualStyleBackColor = true;
            this.cmdVerDetails.CheckedChanged += new System.EventHandler(this.cmdVerDetails_CheckedChanged);
            // 
            // FormAgregarImagen
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancelar;
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancelar);
            this.Controls.Add(this.grpInsertarComo);
            this.Controls.Add(this.grpTamañoSalida);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "FormAgregarImagen";
            this.Load += new System.EventHandler(this.FormAgregarImagen_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudAlto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAncho)).EndInit();
            this.grpTamañoSalida.ResumeLayout(false);
            this.grpTamañoSalida.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDpi)).EndInit();
            this.grpInsertarComo.ResumeLayout(false);
            this.grpInsertarComo.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds a thumbnail with its name, path, pixel and millimetre sizes, and separate
        /// horizontal and vertical dpi.
        /// </summary>
        private class ImagenInfo
        {
            public Image Miniatura { get; set; }
            public string Nombre { get; set; }
            public string Ruta { get; set; }
            public Size TamañoPixels { get; set; }
            public Size TamañoMM { get; set; }
            public float DpiH { get; set; }
            public float DpiV { get; set; }
        }
    }
}
