/*
 * Drives the insertion dialogs the way a user would, but without ShowDialog: controls are reached
 * by field name through reflection, and event handlers are invoked directly with
 * Anfitrion.Invocar. Each test gets a fresh Anfitrion with template 1 open, so
 * Global.TipoDocActivo is Plantilla and inserted fields land at the cursor of that document.
 * Results are checked in two places: the document text or pictures read back from Word, and the
 * template formulas reloaded into Global.ColeccionFormulasP. Dispose closes Word after every test.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace ZenraVik.Tests
{
    /// <summary>
    /// Agregar fórmula, Imágenes, Enumeraciones, Código de barras y Agregar cajetín sobre la plantilla PLANTEJEMPLO
    /// (y el documento generado de muestra), con el complemento cargado como lo carga el anfitrión de Word. Los
    /// diálogos se abren sin ShowDialog y se pulsan sus propios manejadores.
    /// </summary>
    public class InsercionesTests : IDisposable
    {
        /// <summary>
        /// As a field initializer this runs before the constructor, so Word is up when the template
        /// is opened.
        /// </summary>
        readonly Anfitrion anfitrion = new Anfitrion();
        readonly Word.Document doc;

        public InsercionesTests()
        {
            doc = Abrir(Anfitrion.Plantilla(1));
            // Every test below depends on the active document being treated as a template.
            Assert.Equal(TipoDocActivo.Plantilla, Global.TipoDocActivo);
        }

        public void Dispose() => anfitrion.Cerrar();

        Word.Document Abrir(string ruta) => anfitrion.Abrir(ruta);

        /// <summary>
        /// Calls a handler by name with a null sender and EventArgs.Empty.
        /// </summary>
        static void Pulsar(object o, string manejador) => Anfitrion.Invocar(o, manejador, null, EventArgs.Empty);
        /// <summary>
        /// Reads a field by name whether it is public or not. A wrong name makes GetField return
        /// null, and the call then fails with NullReferenceException.
        /// </summary>
        static T Campo<T>(object o, string nombre) => (T)o.GetType().GetField(nombre, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        static Bitmap Imagen(byte[] b) => new Bitmap(new MemoryStream(b));
        /// <summary>
        /// Returns the raw bytes of each picture in the range; the tests index the result in
        /// document order.
        /// </summary>
        byte[][] Imagenes(Word.Range r) => anfitrion.Aplicacion.Pictures(r);
        /// <summary>
        /// SingleOrDefault gives null for a missing formula, which some asserts expect, and throws
        /// on duplicates.
        /// </summary>
        static MngFormulaPlantilla Formula(string nombre) => Global.ColeccionFormulasP.SingleOrDefault(f => f.Nombre == nombre);

        [Fact]
        public void AgregarFormulaSeVerificaSeGuardaYSeInsertaEnElCursor()
        {
            using (var f = new FormAgregarFormulas())
            {
                f.txNombre.Text = "TotalLineas";
                // The unclosed parenthesis must make verification flag an error. The status icon
                // is checked by comparing the pixel at (12, 4) with the error and ok resources.
                f.txFormula.Text = "Suma(Lineas.Importe";
                Pulsar(f, "buttonVerificar_Click");
                Assert.True(f.FormulaActiva.TieneError);
                var estado = (Bitmap)Campo<PictureBox>(f, "imgEstado").Image;
                Assert.Equal(Properties.Resources.mal_24.GetPixel(12, 4), estado.GetPixel(12, 4));

                f.txFormula.Text = "Suma(Lineas.Importe)";
                Pulsar(f, "buttonVerificar_Click");
                Assert.False(f.FormulaActiva.TieneError);
                estado = (Bitmap)Campo<PictureBox>(f, "imgEstado").Image;
                Assert.Equal(Properties.Resources.ok_24.GetPixel(12, 4), estado.GetPixel(12, 4));
                Assert.NotEqual(Properties.Resources.mal_24.GetPixel(12, 4), estado.GetPixel(12, 4));

                // OK saves the formula, and DocAñadirMergeField inserts its field at the cursor,
                // which is at the start of the document. The reload afterwards confirms the stored
                // text.
                Pulsar(f, "buttonOK_Click");
                Global.DocAñadirMergeField(f.FormulaActiva);
            }
            Assert.StartsWith("«TotalLineas»", doc.Content.Text);
            BBDD.CargarListaFormulasP();
            Assert.Equal("Suma(Lineas.Importe)", Formula("TotalLineas").Formula);
        }

        /// <summary>
        /// Each row pairs a rejected name with the resource key of the expected message: empty,
        /// containing a dot, or matching the existing Saludo in another case.
        /// </summary>
        [Theory]
        [InlineData("", "No_puede_estar_vacío")]
        [InlineData("Total.Lineas", "El_caracter___punto___no_está_permitido_como_nombre_de_formula")]
        [InlineData("saludo", "Ya_existe_una_Fórmula_con_ese_nombre")]
        public void AgregarFormulaRechazaElNombreConElMensajeDelFormulario(string nombre, string recurso)
        {
            using (var f = new FormAgregarFormulas())
            {
                f.txNombre.Text = nombre;
                var e = new CancelEventArgs();
                // Passes txNombre as the sender so the handler validates that box. Cancel must be
                // set and the ErrorProvider must hold the localized message.
                Anfitrion.Invocar(f, "txControl_Validating", f.txNombre, e);
                Assert.True(e.Cancel);
                Assert.Equal(FormAgregarFormulas_Resources.ResourceManager.GetString(recurso), Campo<ErrorProvider>(f, "Errores").GetError(f.txNombre));
            }
        }

        [Fact]
        public void ImagenesListaPorTipoYSeInsertanComoImagenEscaladaYComoFormula()
        {
            using (var f = new FormAgregarImagen())
            {
                // Show, not ShowDialog, so the form is live but the test keeps control.
                f.Show();
                var vista = Campo<RENBEREX.Forms.ImagenesView>(f, "imgView");
                var lista = Campo<ListView>(vista, "ImgListView");
                // The All filter lists four images, each with a thumbnail; Logos lists only the
                // two stamp codes, sorted here for the comparison.
                Campo<RadioButton>(f, "radTipoTodos").Checked = true;
                Assert.Equal(4, lista.Items.Count);
                Assert.All(lista.Items.Cast<ListViewItem>(), i => Assert.NotNull(((RENBEREX.Forms.ImaViewItem)i.Tag).Miniatura));
                Campo<RadioButton>(f, "radTipoLogos").Checked = true;
                Assert.Equal(new[] { "SELLO_REGISTRO", "SELLO_UDALA" }, lista.Items.Cast<ListViewItem>().Select(i => ((RENBEREX.Forms.ImaViewItem)i.Tag).Codigo).OrderBy(c => c));
                // Each view button must switch the ImagenesView to its matching View mode.
                foreach (var (boton, v) in new[] { ("cmdVerDetails", View.Details), ("cmdVerTile", View.Tile), ("cmdVerLargeIcon", View.LargeIcon) })
                {
                    Campo<RadioButton>(f, boton).Checked = true;
                    Assert.Equal(v, vista.View);
                }

                lista.Items[0].Selected = true;
                var item = vista.SelectedImaViewItem;
                // Sin mantener el aspecto cada medida queda como se escribe; con él el ancho sigue al alto, sin pasar de 500.
                NumericUpDown alto = Campo<NumericUpDown>(f, "nudAlto"), ancho = Campo<NumericUpDown>(f, "nudAncho");
                Campo<CheckBox>(f, "cbxMantenerAspecto").Checked = false;
                alto.Value = 50;
                ancho.Value = 30;
                Pulsar(f, "nudAlto_Leave");
                Assert.Equal(30, ancho.Value);
                Campo<CheckBox>(f, "cbxMantenerAspecto").Checked = true;
                Pulsar(f, "nudAlto_Enter");
                alto.Value = 700;
                Assert.Equal(500, ancho.Value);
                Pulsar(f, "nudAlto_Leave");
                // Sin imagen elegida no se puede aceptar.
                lista.Items[0].Selected = false;
                Assert.False(Campo<Button>(f, "cmdOK").Enabled);
                lista.Items[0].Selected = true;
                // At half the natural size the expected width in pixels is millimetres / 25.4 *
                // DpiX. For example, 40 mm at 96 dpi gives about 151 px; the range allows ±1 for
                // rounding.
                Campo<NumericUpDown>(f, "nudAncho").Value = item.TamañoMM.Width / 2;
                Campo<NumericUpDown>(f, "nudAlto").Value = item.TamañoMM.Height / 2;
                Campo<RadioButton>(f, "radGenerarComoImagen").Checked = true;
                Pulsar(f, "cmdOK_Click");
                var img = Imagen(Imagenes(doc.Content).Single());
                Assert.InRange(img.Width, (int)(item.TamañoMM.Width / 2 * item.DpiX / 25.4) - 1, (int)(item.TamañoMM.Width / 2 * item.DpiX / 25.4) + 1);

                // At full size the second inserted picture must keep the image's exact pixel size.
                Campo<NumericUpDown>(f, "nudAncho").Value = item.TamañoMM.Width;
                Campo<NumericUpDown>(f, "nudAlto").Value = item.TamañoMM.Height;
                Pulsar(f, "cmdOK_Click");
                Assert.Equal(item.TamañoPixels, Imagen(Imagenes(doc.Content)[1]).Size);

                // In formula mode OK stores LogoDAL(id).Imagen under the typed name and inserts
                // its field, which the document text shows after a "/".
                Campo<RadioButton>(f, "radGenerarComoFormula").Checked = true;
                Campo<TextBox>(f, "txtFormula").Text = "SelloPrueba";
                Pulsar(f, "cmdOK_Click");
                Assert.Equal("LogoDAL(" + item.ID + ").Imagen", Formula("SelloPrueba").Formula);
            }
            Assert.Contains("/«SelloPrueba»", doc.Content.Text);
        }

        /// <summary>
        /// Returns a shown enumeration dialog set to TIPOSOL. The row whose ItemVal is item becomes
        /// both current and selected, the given cbxList indexes are ticked, and formula or text
        /// output is chosen. The layout comes from the radio named radFormato plus formato. The
        /// caller owns the form.
        /// </summary>
        FormAgregarEnumerado Enumerado(string item, bool formulas, string formato, params int[] idiomas)
        {
            var f = new FormAgregarEnumerado();
            f.Show();
            var enums = Campo<ComboBox>(f, "ddlEnumerados");
            enums.SelectedIndex = enums.Items.Cast<System.Data.DataRowView>().ToList().FindIndex(r => (string)r["CodEnum"] == "TIPOSOL");
            var rejilla = Campo<DataGridView>(f, "dgwEnumItems");
            var fila = rejilla.Rows.Cast<DataGridViewRow>().Single(r => (string)((System.Data.DataRowView)r.DataBoundItem)["ItemVal"] == item);
            rejilla.ClearSelection();
            rejilla.CurrentCell = fila.Cells[1];
            fila.Selected = true;
            foreach (int i in idiomas) Campo<CheckedListBox>(f, "cbxList").SetItemChecked(i, true);
            Campo<RadioButton>(f, formulas ? "radGenerarComoFormula" : "radGenerarComoTexto").Checked = true;
            Campo<RadioButton>(f, "radFormato" + formato).Checked = true;
            return f;
        }

        [Fact]
        public void EnumeracionSeInsertaComoFormulasEnTablaYComoTextosEnColumnas()
        {
            // Formulas in a table: TipoSolR points at the enum item, and each per-language formula
            // is named prefix, culture, then field, and refers back to TipoSolR.
            using (var f = Enumerado("R", true, "Tabla", 1, 2))
            {
                Campo<TextBox>(f, "txtPrefijoFormula").Text = "TipoSolR";
                Pulsar(f, "cmdOK_Click");
            }
            Assert.Equal("Entorno.Enums[\"TIPOSOL\"][\"R\"]", Formula("TipoSolR").Formula);
            Assert.Equal("TipoSolR[\"eu\"].TextoLargo", Formula("TipoSolREuTextoLargo").Formula);
            var tabla = doc.Content.Tables[1];
            // Expects two rows of two cells each; Word ends every cell's text with "\r\a".
            Assert.Equal(new[] { 2, 2 }, tabla.Rows.Cast<Word.Row>().Select(r => r.Cells.Count));
            Assert.StartsWith("«TipoSolREsTitulo»\r\a«TipoSolREuTitulo»\r\a\r\a«TipoSolREsTextoLargo»", tabla.Range.Text);

            int secciones = doc.Sections.Count;
            // Text in columns with the code shown, ticking three languages. The insert must add
            // two sections, and "\x0E" is Word's column break between the language blocks.
            using (var f = Enumerado("N", false, "Columnas", 0, 1, 2))
            {
                Campo<CheckBox>(f, "cbxMostrarCodigo").Checked = true;
                Pulsar(f, "cmdOK_Click");
            }
            Assert.Equal(secciones + 2, doc.Sections.Count);
            Assert.Contains("N\rNueva\rSolicitud nueva\r\x0EN\rNueva\rSolicitud nueva\r\x0EN\rBerria\rEskaera berria\r", doc.Content.Text);
        }

        [Fact]
        public void EnumeracionDependienteDeUnaVariableCierraTrasInsertarSinVolverAValidarElPrefijo()
        {
            // Sin elemento elegido la lista de idiomas se vacía.
            using (var g = Enumerado("N", true, "Seguido"))
            {
                Campo<DataGridView>(g, "dgwEnumItems").ClearSelection();
                Assert.Empty(Campo<CheckedListBox>(g, "cbxList").Items);
            }
            // Not in a using block, because after OK in dependent-variable mode the form must have
            // disposed itself.
            var f = Enumerado("N", true, "Seguido", 1);
            Campo<CheckBox>(f, "cbxDependienteVariable").Checked = true;
            Pulsar(f, "cmdOK_Click");
            Assert.True(f.IsDisposed);
            // The formula keys the enum by the TipoSolicitud variable instead of a literal item,
            // and its name is TIPOSOL plus the variable.
            Assert.Equal("Entorno.Enums[\"TIPOSOL\"][TipoSolicitud]", Formula("TIPOSOLTipoSolicitud").Formula);
            Assert.StartsWith("«TIPOSOLTipoSolicitudEsTitulo»\r«TIPOSOLTipoSolicitudEsTextoLargo»\r", doc.Content.Text);
        }

        [Fact]
        public void CodigoDeBarrasQRComoImagenYEAN128ComoFormulaDeUnaVariable()
        {
            using (var f = new FormAgregarCodigoBarras())
            {
                f.Show();
                Campo<TabControl>(f, "tabCtrlFormato").SelectedTab = Campo<TabPage>(f, "tabQR");
                // The QR tab is used with fixed combo choices. OK with no text must set the error
                // and insert nothing.
                Campo<ComboBox>(f, "cboError").SelectedIndex = 3;
                Campo<ComboBox>(f, "cboTipo").SelectedIndex = 2;
                Campo<ComboBox>(f, "cboNivel").SelectedIndex = 5;
                Pulsar(f, "cmdOK_Click");
                Assert.Equal(FormAgregarCodigoBarras_Resources.No_puede_estar_vacío, Campo<ErrorProvider>(f, "Errores").GetError(Campo<TextBox>(f, "txtTextoCodificar")));
                Assert.Empty(Imagenes(doc.Content));
                // Las comillas del texto se doblan dentro del texto entre comillas de la fórmula.
                Campo<TextBox>(f, "txtTextoCodificar").Text = "EXP \"2026\", 0042";
                // GenerarFormula is private and is called by reflection; it returns the formula
                // text.
                Assert.StartsWith("CodigoBarrasQR(\"EXP \"\"2026\"\", 0042\",", (string)Anfitrion.Invocar(f, "GenerarFormula"));
                Campo<TextBox>(f, "txtTextoCodificar").Text = "EXP-2026/0042";
                Pulsar(f, "cmdOK_Click");
            }
            // The QR picture must be square and have at least one dark pixel on its middle row.
            var qr = Imagen(Imagenes(doc.Content).Single());
            Assert.Equal(qr.Width, qr.Height);
            Assert.Contains(Enumerable.Range(0, qr.Width), x => qr.GetPixel(x, qr.Height / 2).R < 128);

            using (var f = new FormAgregarCodigoBarras())
            {
                f.Show();
                Campo<TabControl>(f, "tabCtrlModoInsercion").SelectedTab = Campo<TabPage>(f, "tabFormula");
                var origen = Campo<ComboBox>(f, "cboFormulaOrigen");
                // In formula mode, OK without a source formula sets the error on the combo and
                // saves nothing.
                Pulsar(f, "cmdOK_Click");
                Assert.Equal(FormAgregarCodigoBarras_Resources.Debe_seleccionar_la_fórmula_que_contiene_el_texto_a_codificar, Campo<ErrorProvider>(f, "Errores").GetError(origen));
                Assert.Null(Formula("BarrasExpediente"));

                // The DropDown handler fills the combo before NumeroExpediente can be picked by
                // its label.
                Pulsar(f, "cboFormulaOrigen_DropDown");
                origen.SelectedIndex = origen.Items.Cast<ComboBoxItem<string>>().ToList().FindIndex(i => i.Etiqueta == "NumeroExpediente");
                Campo<TextBox>(f, "txtNombreFormulaDestino").Text = "BarrasExpediente";
                Pulsar(f, "cmdOK_Click");
            }
            // The EAN128 formula wraps the chosen source formula and is inserted as a field.
            Assert.Equal("CodigoBarrasEAN128(NumeroExpediente).Imagen(300,true)", Formula("BarrasExpediente").Formula);
            Assert.Contains("«BarrasExpediente»", doc.Content.Text);
        }

        [Fact]
        public void CajetinDePlantillaConFormulasEnElCursorYLuegoEnLosEncabezadosConOtroPrefijo()
        {
            string prefijo;
            // PosicionActualCursor inserts at the cursor; the default prefix is read back from the
            // box before OK.
            using (var f = new FormAgregarCaja { PosicionActualCursor = true })
            {
                f.Show();
                prefijo = Campo<TextBox>(f, "txtFormulasPrefijo").Text;
                Pulsar(f, "buttonOK_Click");
            }
            Assert.Equal("DocActual.CodigoCat", Formula(prefijo + "Codigo").Formula);
            Assert.StartsWith("CodigoBarrasQR(DocTramiteDAL(", Formula(prefijo + "ImgQR").Formula);
            // All five stamp formulas must appear as fields inside the inserted table.
            var tabla = doc.Content.Tables[1].Range.Text;
            foreach (var s in new[] { "Codigo", "Poblacion", "Cudo", "UrlValidacion", "ImgQR" })
                Assert.Contains("«" + prefijo + s + "»", tabla);

            using (var f = new FormAgregarCaja())
            {
                f.Show();
                var otro = Campo<TextBox>(f, "txtFormulasPrefijo").Text;
                // The second stamp gets a different default prefix, so it does not overwrite the
                // first set of formulas.
                Assert.NotEqual(prefijo, otro);
                Campo<RadioButton>(f, "radTodoDoc").Checked = true;
                Campo<RadioButton>(f, "radEncabezado").Checked = true;
                Campo<ComboBox>(f, "cboIdiomas").SelectedValue = (short)3;
                // Set before OK so the expected header text is known: with language 3 both texts
                // appear, joined by "  /  ".
                Global.TextosCajetin["eu"] = "Egiaztatu dokumentu hau";
                Pulsar(f, "buttonOK_Click");
                // With radTodoDoc and radEncabezado, every section's primary header must receive
                // the fields.
                foreach (Word.Section s in doc.Sections)
                    Assert.Contains("«" + otro + "Codigo»", s.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text);
                Assert.Contains(Global.TextosCajetin["es"] + "  /  Egiaztatu dokumentu hau", doc.Sections[1].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text);
                Assert.NotNull(Formula(otro + "UrlValidacion"));
            }
        }

        [Fact]
        public void CajetinDeDocumentoGeneradoConTextosURLYQREnElPieYSeCierra()
        {
            // Opening the generated document switches TipoDocActivo to Documento. The stamp then
            // writes resolved values, the catalog code, the validation address and a QR picture,
            // into the first footer.
            var generado = Abrir(Path.Combine(Path.GetDirectoryName(doc.FullName), "DocumentoGenerado.docx"));
            Assert.Equal(TipoDocActivo.Documento, Global.TipoDocActivo);
            var f = new FormAgregarCaja();
            f.Show();
            Pulsar(f, "buttonOK_Click");
            Exception fallo = null;
            // The handler is attached only around Close and removed in finally, so any exception
            // raised while closing is captured and must be null.
            System.Threading.ThreadExceptionEventHandler h = (s, e) => fallo = e.Exception;
            Application.ThreadException += h;
            try { f.Close(); } finally { Application.ThreadException -= h; }
            Assert.Null(fallo);
            Assert.True(f.IsDisposed);
            var pie = generado.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
            Assert.Contains("CAT-2026-0001", pie.Text);
            Assert.Contains("https://sede.ejemplo.eus/validacion?cudo=A1B2C3D4E5F6", pie.Text);
            var qr = Imagen(Imagenes(pie).Single());
            Assert.Equal(qr.Width, qr.Height);
        }
    }
}
