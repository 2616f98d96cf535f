/*
 * Builds a text formula that generates an EAN128 or QR barcode image from the choices in this
 * dialog, then applies it to the active document. In image mode the formula is evaluated straight
 * away and the resulting bytes are inserted as a picture. In formula mode it is saved as a named
 * template formula and a merge field that refers to it is inserted. InsertarComoImagen, which is
 * read from the selected insertion tab, drives both the shape of the formula and which Validating
 * handlers actually check anything. The size controls are kept consistent by VerificarMargen
 * whenever width, height or margin change.
 */
namespace ZenraVik
{
  using RENBEREX.Dallara.Combinacion;
  using System;
  using System.Text;
  using System.Windows.Forms;

  /// <summary>
  /// Formulario que permite generar códigos de barras
  /// </summary>
  internal partial class FormAgregarCodigoBarras : Form
  {
    public FormAgregarCodigoBarras()
    {
      InitializeComponent();
    }

    #region Métodos generales

    /// <summary>
    /// Genera la fórmula que permite llegar al código de barras
    /// </summary>
    /// <returns></returns>
    private string GenerarFormula()
    {
      // Example: QR format, typed text A"B, default combos, optimal size at 300 DPI and text
      // unchecked gives
      // CodigoBarrasQR("A""B",NivelErroresQR.Alto,TipoCodigoQR.Automatico,0).Imagen(300,false).Bytes.
      // The QR branch relies on Load having selected an item in each of the three QR combos.
      StringBuilder formula = new StringBuilder();

      // In image mode the typed text becomes a quoted string literal in the formula, with each
      // double quote doubled. In formula mode the selected variable or formula name is used as
      // the source expression as is.
      string origen = InsertarComoImagen ? "\"" + txtTextoCodificar.Text.Replace("\"", "\"\"") + "\"" : cboFormulaOrigen.Text;
      bool incluirTexto;
      if (tabCtrlFormato.SelectedTab == tabEAN128)
      {
        formula.AppendFormat("CodigoBarrasEAN128({0})", origen);
        incluirTexto = cbxTextoEAN128.Checked;
      }
      else
      {
        // The Valor strings are pasted into the formula verbatim, in the order error level,
        // encoding type, then version level.
        formula.AppendFormat("CodigoBarrasQR({0},{1},{2},{3})", origen, (cboError.SelectedItem as ItemError).Valor, (cboTipo.SelectedItem as ItemTipo).Valor, (cboNivel.SelectedItem as ItemNivel).Valor);
        incluirTexto = cbxTextoQR.Checked;
      }

      if (radTamOptimo.Checked)
      {
        formula.AppendFormat(".Imagen({0},{1})", nudDPI.Value, incluirTexto ? "true" : "false");
      }
      else
      {
        // The argument order differs from the optimal-size overload: width, height, margin, text
        // flag, and DPI last instead of first.
        formula.AppendFormat(".Imagen({0},{1},{2},{3},{4})", nudAncho.Value, nudAlto.Value, nudMargen.Value, incluirTexto ? "true" : "false", nudDPI.Value);
      }

      // Only image mode asks for .Bytes, because cmdOK_Click evaluates the formula and expects a
      // byte[]. A stored formula in formula mode ends at .Imagen(...).
      if (InsertarComoImagen)
        formula.Append(".Bytes");

      return formula.ToString();
    }

    #endregion

    #region Eventos

    private void FormAgregarCodigoBarras_Load(object sender, EventArgs e)
    {
      cboTipo.DisplayMember = "Texto";
      cboTipo.ValueMember = "Valor";

      // Texto is the localized label shown in the list, while Valor is the expression written into
      // the formula.
      cboTipo.Items.Add(new ItemTipo { Texto = FormAgregarCodigoBarras_Resources.Autodetectar, Valor = "TipoCodigoQR.Automatico" });
      cboTipo.Items.Add(new ItemTipo { Texto = FormAgregarCodigoBarras_Resources.Numérico, Valor = "TipoCodigoQR.Numerico" });
      cboTipo.Items.Add(new ItemTipo { Texto = FormAgregarCodigoBarras_Resources.Alfanumérico, Valor = "TipoCodigoQR.Alfanumerico" });
      cboTipo.Items.Add(new ItemTipo { Texto = FormAgregarCodigoBarras_Resources.Texto, Valor = "TipoCodigoQR.Binario" });

      cboTipo.SelectedIndex = 0;

      cboError.DisplayMember = "Texto";
      cboError.ValueMember = "Valor";

      cboError.Items.Add(new ItemError { Texto = FormAgregarCodigoBarras_Resources.Bajo, Valor = "NivelErroresQR.Bajo" });
      cboError.Items.Add(new ItemError { Texto = FormAgregarCodigoBarras_Resources.Medio, Valor = "NivelErroresQR.Medio" });
      cboError.Items.Add(new ItemError { Texto = FormAgregarCodigoBarras_Resources.Alto, Valor = "NivelErroresQR.Alto" });
      cboError.Items.Add(new ItemError { Texto = FormAgregarCodigoBarras_Resources.Maximo, Valor = "NivelErroresQR.Maximo" });

      // Index 2 makes the third entry added above, NivelErroresQR.Alto, the default.
      cboError.SelectedIndex = 2;

      cboNivel.DisplayMember = "Texto";
      cboNivel.ValueMember = "Valor";

      // The autodetect entry and the "0" entry both carry Valor 0, so they produce the same
      // formula. The list holds 12 items.
      cboNivel.Items.Add(new ItemNivel { Texto = FormAgregarCodigoBarras_Resources.Autodetectar, Valor = 0 });
      for (int i = 0; i <= 10; i++)
      {
        cboNivel.Items.Add(new ItemNivel() { Texto = i.ToString(), Valor = i });
      }

      cboNivel.SelectedIndex = 0;

      // With the formula tab removed, InsertarComoImagen is always true for this document type, so
      // only image insertion is possible.
      if (Global.TipoDocActivo == TipoDocActivo.Documento)
      {
        // La inserción de merge fields en un libro no está soportada
        // Forzamos la pestaña de inserción como imagen y borramos la pestaña de fórmula
        tabCtrlModoInsercion.SelectedTab = tabImagen;
        tabCtrlModoInsercion.TabPages.Remove(tabFormula);
      }
    }

    /// <summary>
    /// True when the image tab is selected. The Validating handlers, GenerarFormula and cmdOK_Click
    /// all branch on this value.
    /// </summary>
    public bool InsertarComoImagen
    {
      get { return tabCtrlModoInsercion.SelectedTab == tabImagen; }
    }

    #region Manejadores de eventos de la ventana
    private void cmdOK_Click(object sender, EventArgs e)
    {
      // ValidateChildren runs every Validating handler. Each handler first checks
      // InsertarComoImagen, so fields belonging to the mode that is not selected do not block OK.
      if (!ValidateChildren())
        return;

      string formula = GenerarFormula();

      if (!InsertarComoImagen)
      {
        // The new formula is created under the active template, synced, and only then referenced
        // by the inserted merge field.
        MngFormulaPlantilla nueva = new MngFormulaPlantilla(Global.PlantillaActiva.ID, null)
        {
          Nombre = txtNombreFormulaDestino.Text,
          Formula = formula,
          Descripcion = FormAgregarCodigoBarras_Resources.Fórmula_generada_automáticamente_para_generar_códigos_de_barras
        };

        Global.SyncFormula(nueva, false);
        Global.DocAñadirMergeField(nueva);
      }
      else
      {
        // A result that is not a byte[] leads to an error message, but the dialog still closes
        // with DialogResult.OK.
        byte[] datos = BBDD.EjecutarFormulaObj(formula) as byte[];
        if (datos != null)
          Global.DocAñadirImagen(datos);
        else
          MessageBox.Show(FormAgregarCodigoBarras_Resources.Se_ha_producido_un_error_al_generar_la_imagen_del_código_de_barras, ZenraVik.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      // Cerramos la ventana
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void cmdCancelar_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// Owner-draw handler: draws the item's icon from imgListCombo when its ImageIndex is in range,
    /// then the label shifted right by the icon width plus 1 pixel.
    /// </summary>
    private void cboFormulaOrigen_DrawItem(object sender, DrawItemEventArgs e)
    {
      if (e.Index >= 0)
      {
        // Recuperamos el objeto
        ComboBoxItem<string> fila = cboFormulaOrigen.Items[e.Index] as ComboBoxItem<string>;

        e.DrawBackground();

        if (fila.ImageIndex >= 0 && fila.ImageIndex < imgListCombo.Images.Count)
        {
          e.Graphics.DrawImage(imgListCombo.Images[fila.ImageIndex], new System.Drawing.PointF(e.Bounds.Left, e.Bounds.Top));
        }

        using (var brocha = new System.Drawing.SolidBrush(e.ForeColor))
          e.Graphics.DrawString(fila.Etiqueta, e.Font, brocha, new System.Drawing.PointF(e.Bounds.Left + imgListCombo.ImageSize.Width + 1, e.Bounds.Top));
      }
    }

    private void tabFormula_Enter(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The list is filled only while it is empty, so it is built once. Variables come first with
    /// icon 0. Formulas follow with icon 1, skipping region markers and keeping only those whose
    /// region Delta to the insertion target is non-null with CambioNivel of 0 or more.
    /// </summary>
    private void cboFormulaOrigen_DropDown(object sender, EventArgs e)
    {
      if (cboFormulaOrigen.Items.Count == 0)
      {
        // Cargamos los combo
        foreach (var mergefield in Global.ListaVariablesP)
        {
          cboFormulaOrigen.Items.Add(new ComboBoxItem<string>(mergefield.Variable.Nombre, 0));
        }

        // Recorremos el resto de fórmulas del gestor de fórmulas
        RegionID destino = Global.ObtenRegionDestinoInsercion();
        foreach (var formula in Global.ColeccionFormulasP)
        {
          if (!formula.EsMarcadorRegion)
          {
            DeltaRegion delta = formula.PerteneceRegion.Delta(destino);
            if (delta != null && delta.CambioNivel >= 0)
            {
              cboFormulaOrigen.Items.Add(new ComboBoxItem<string>(formula.Nombre, 1));
            }
          }
        }
      }

    }
    #endregion

    #region Mátodos y eventos de los controles
    /// <summary>
    /// Besides relabelling OK, this proposes a unique name built from the prefix CodigoBarras and
    /// the separator "_", but only while the name box is empty, so a name the user typed is kept.
    /// </summary>
    private void tabCtrlModoInsercion_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (tabCtrlModoInsercion.SelectedTab == tabImagen)
        cmdOK.Text = FormAgregarCodigoBarras_Resources.Insertar;
      else
        cmdOK.Text = FormAgregarCodigoBarras_Resources.Crear;

      if (string.IsNullOrEmpty(txtNombreFormulaDestino.Text))
      {
        txtNombreFormulaDestino.Text = Global.ColeccionFormulasP.GenerarNombreUnicoFormula("CodigoBarras", "_");
      }
    }

    /// <summary>
    /// Only formula mode requires a source to be selected.
    /// </summary>
    private void cboFormulaOrigen_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      var control = sender as ComboBox;
      if (!InsertarComoImagen && control.SelectedIndex < 0)
      {
        e.Cancel = true;
        Errores.SetError(control, FormAgregarCodigoBarras_Resources.Debe_seleccionar_la_fórmula_que_contiene_el_texto_a_codificar);
      }
    }
    /// <summary>
    /// Only formula mode checks the name. The checks run in order (empty, already used, then
    /// Global.ValidarFormula) and the first failure cancels and sets the error.
    /// </summary>
    private void txtNombreFormulaDestino_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      var control = sender as TextBox;

      // Validamos si es el campo de texto para nombre o la fórmula de [Crear]
      if (!InsertarComoImagen)
      {
        if (string.IsNullOrEmpty(control.Text))
        {
          e.Cancel = true;
          Errores.SetError(control, FormAgregarCodigoBarras_Resources.No_puede_estar_vacío);
        }
        else if (control.Name.Contains("Nombre") && Global.ColeccionFormulasP.ExisteNombreFormula(control.Text))
        {
          e.Cancel = true;
          Errores.SetError(control, FormAgregarCodigoBarras_Resources.Ya_existe_una_Fórmula_con_ese_nombre);
        }
        else if (control.Name.Contains("Formula") && Global.ColeccionFormulasP.ExisteNombreFormula(control.Text))
        {
          e.Cancel = true;
          Errores.SetError(control, FormAgregarCodigoBarras_Resources.Ya_existe_esta_fórmula);
        }
        else if (!Global.ValidarFormula(null, txtNombreFormulaDestino.Text))
        {
          e.Cancel = true;
          Errores.SetError(control, FormAgregarCodigoBarras_Resources.El_prefijo_de_la_fórmula_contiene_caracteres_no_válidosnSolo_están_permitidosn1_AZn2_azn3_09n4__);
        }
      }
    }
    private void txtTextoCodificar_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      var control = sender as TextBox;

      if (InsertarComoImagen && string.IsNullOrEmpty(control.Text))
      {
        e.Cancel = true;
        Errores.SetError(control, FormAgregarCodigoBarras_Resources.No_puede_estar_vacío);
      }
    }

    /// <summary>
    /// Shared by the three validated inputs to clear the error icon once a value passes.
    /// </summary>
    private void Control_Validated(object sender, EventArgs e)
    {
      Errores.SetError(sender as Control, "");
    }

    /// <summary>
    /// Minimum sizes depend on format: 13 high by 100 wide for EAN128, 19 by 19 for QR. Raising
    /// Minimum above the current Value raises Value as well, which fires ValueChanged and so
    /// VerificarMargen.
    /// </summary>
    private void tabCtrlFormato_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (tabCtrlFormato.SelectedTab == tabEAN128)
      {
        nudAlto.Minimum = new decimal(13);
        nudAncho.Minimum = new decimal(100);
      }
      else if (tabCtrlFormato.SelectedTab == tabQR)
      {
        nudAlto.Minimum = new decimal(19);
        nudAncho.Minimum = new decimal(19);
      }
    }

    /// <summary>
    /// Width, height and margin can be edited only when custom size is selected.
    /// </summary>
    private void radTamPersonalizado_CheckedChanged(object sender, EventArgs e)
    {
      pnlTamPersonalizado.Enabled = radTamPersonalizado.Checked;
    }

    private void nudMargen_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      VerificarMargen();
    }

    private void nudAlto_ValueChanged(object sender, EventArgs e)
    {
      VerificarMargen();
    }

    private void nudAncho_ValueChanged(object sender, EventArgs e)
    {
      VerificarMargen();
    }

    /// <summary>
    /// Keeps the margin below the smaller of width and height. Example: width 100 and height 21
    /// give menor 21, so a margin of 30 becomes 20, while the default margin of 4 on a 21x21 size
    /// is left as it is.
    /// </summary>
    private void VerificarMargen()
    {
      var menor = (int)(nudAlto.Value > nudAncho.Value ? nudAncho.Value : nudAlto.Value);
      if (nudMargen.Value >= menor)
      {
        nudMargen.Value = menor - 1;
      }
    }
    #endregion
    #endregion

    #region Clases auxiliares de los combos

    /// <summary>
    /// Items for the QR combos: Texto is shown through DisplayMember, and Valor is what
    /// GenerarFormula writes into the formula.
    /// </summary>
    private class ItemError
    {
      public string Valor { get; set; }
      public string Texto { get; set; }
    }

    private class ItemNivel
    {
      public int Valor { get; set; }
      public string Texto { get; set; }
    }

    private class ItemTipo
    {
      public string Valor { get; set; }
      public string Texto { get; set; }
    }

    #endregion
  }
}
