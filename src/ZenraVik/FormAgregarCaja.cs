/*
 * Dialog that inserts a document box table, either at the Word cursor or into chosen headers or
 * footers of the current section or of the whole document. On Load, Inicializar picks the mode:
 * template mode reads formula data from the active template and proposes a formula prefix that
 * does not collide; document mode reads text data from the document properties and closes the
 * dialog when they are missing. Inicializar also inspects each section's page setup to decide
 * which page-type checkboxes to show. OK runs InsertarCajetin, which calls CrearTablaBase for
 * every header or footer it has to fill. Inicializar must run first, because it sets EsPlantilla
 * and the matching data field that later methods read.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using ZenraVik.Clases;
using Wd = Microsoft.Office.Interop.Word;
using System.Globalization;
using System.Data;

namespace ZenraVik
{
    internal class FormAgregarCaja : Form
    {
        /// <summary>
        /// Word's interop page-setup flags are integers: any nonzero value read back counts as set,
        /// and -1 is written to switch a flag on.
        /// </summary>
        private const int TRUE = -1;
        private const int FALSE = 0;

        /// <summary>
        /// Overwritten in Inicializar from Global.PlantillaActiva, so a value assigned before the
        /// form loads does not last.
        /// </summary>
        public bool EsPlantilla { get; set; }
        /// <summary>
        /// Set by the caller before showing the dialog. When true, the position group is hidden and
        /// the table goes into the current selection range instead of headers or footers.
        /// </summary>
        public bool PosicionActualCursor { get; set; }

        /// <summary>
        /// Filled only in document mode; CrearTablaBase uses it through IDatosCajetin when
        /// EsPlantilla is false.
        /// </summary>
        private DatosTextosCajetin _datosCajetin;
        /// <summary>
        /// Filled only in template mode; its null value in document mode is what makes
        /// txtFormulas_Validating skip all checks.
        /// </summary>
        private DatosFormulasCajetin _datosFormulas;
        private EstadoPieEncabezado _EstadoPieEncabezado;

        /// <summary>
        /// A null flag means the examined sections disagree on that setting, and Inicializar then
        /// shows the checkboxes for both cases.
        /// </summary>
        private class EstadoPieEncabezado
        {
            public bool? DifParImpar;
            public bool? DifPortada;
        }

        public void CrearFormulas()
        {
        }

        #region Constructores

        public FormAgregarCaja()
        {
            PosicionActualCursor = false;
            InitializeComponent();
        }

        private void Inicializar()
        {
            // Binding the data source after setting both members lets SelectedValue be assigned by
            // language ID further down.
            cboIdiomas.ValueMember = "IDIdiomaDoc";
            cboIdiomas.DisplayMember = "IdiomaDoc";
            cboIdiomas.DataSource = BBDD.ListarIdiomasDocDisponibles();
            buttonOK.Focus();     //esto obliga que el foco salga de txtFormulasPrefijo y se ejecuten los eventos Validated

            EsPlantilla = Global.PlantillaActiva != null;
            grpBoxPosicion.Visible = !PosicionActualCursor;   //Ocultar panel pq el cajetin se creará en la posicion actual del cursor

            if (EsPlantilla)
            {
                gbNombre.Visible = true;

                _datosFormulas = new DatosFormulasCajetin(Global.PlantillaActiva);
                cboIdiomas.SelectedValue = _datosFormulas.IDIdiomaDoc;

                // Generar nombre inicial del prefijo de las fórmulas si es posible.
                string prefijo = "Cajetin";
                // Tries the bare prefix first, then numbered ones until no name collides. For
                // example, if names from "Cajetin" and "Cajetin1" already exist, count ends at 2
                // and the box shows "Cajetin2". The loop has no upper bound.
                string[] arNombres = _datosFormulas.GenerarNombresFormula(prefijo);
                int count = 0;

                while (Global.ColeccionFormulasP.HayColisionNombresFormula(arNombres))
                {
                    count++;
                    arNombres = _datosFormulas.GenerarNombresFormula(prefijo + count);
                }
                txtFormulasPrefijo.Text = count > 0 ? prefijo + count : prefijo;
            }
            else
            {
                gbNombre.Visible = false;
                PropiedadesDocumento propsDoc = Global.DocGetPropiedades();
                Object codigo = propsDoc.CodigoCatalogo;
                Object IDDoc = propsDoc.IDGlobalDoc;
                //Para que se pueda generar, tiene que haber referencia a los datos in-situ
                if ((IDDoc == null) && (codigo == null || string.IsNullOrWhiteSpace((string)codigo)))
                {
                    // Close inside Load still lets Inicializar run to its return, so each failure
                    // path returns at once to skip the rest of the setup.
                    MessageBox.Show(FormAgregarCaja_Resources.errorFaltanPropiedadesParaGenerarElCajetin);
                    Close();
                    return;  //Ya da error por mostrarse en el comentario!.
                }
                // A null table is treated as the host not supporting this feature, which differs
                // from the missing-properties case.
                DataTable dtDatos = BBDD.DatosDocumentoDesdePropiedadesDoc(propsDoc);
                if (dtDatos == null)
                {
                    MessageBox.Show(Global_Resources.NoSoportaEstaFuncionalidad);
                    Close();
                    return;
                }

                _datosCajetin = new DatosTextosCajetin(dtDatos);
                // An ID of zero or less counts the same as missing properties.
                if ((_datosCajetin == null) || (_datosCajetin.IDGlobalDoc <= 0))
                {
                    MessageBox.Show(FormAgregarCaja_Resources.errorFaltanPropiedadesParaGenerarElCajetin);
                    Close();
                    return;  //Ya da error por mostrarse en el comentario!.
                }
                cboIdiomas.SelectedValue = _datosCajetin.IDIdiomaDoc;
            }

            // if: Sólo comprobar la posición del cajetín si no se inserta en la posición actual del cursor
            if (grpBoxPosicion.Visible)
            {
                // Only Inicializar fills _EstadoPieEncabezado, and only when the position group is
                // visible.
                _EstadoPieEncabezado = GetEstadoPieEncabezado();

                // The cover checkbox appears when the first-page setting is on everywhere or is
                // mixed (null). It stays unchecked so that the cover page is opt-in.
                if (!_EstadoPieEncabezado.DifPortada.HasValue || _EstadoPieEncabezado.DifPortada.Value)
                {
                    cbxPagPortada.Visible = true;
                }
                // Order of the checks: odd/even beats interior, and interior beats all. Example:
                // sections with odd/even off everywhere and a different first page everywhere show
                // Cover and Interior, with Interior checked. If both flags are off everywhere,
                // only the locked, checked All box remains.
                if (!_EstadoPieEncabezado.DifParImpar.HasValue || _EstadoPieEncabezado.DifParImpar.Value)
                {
                    cbxPagImpar.Visible = true;
                    cbxPagPar.Visible = true;
                    cbxPagImpar.Checked = true;
                    cbxPagPar.Checked = true;
                }
                else if (cbxPagPortada.Visible)
                {
                    cbxPagInterior.Visible = true;
                    cbxPagInterior.Checked = true;
                }
                else
                {
                    cbxPagTodas.Visible = true;
                    cbxPagTodas.Checked = true;
                    cbxPagTodas.Enabled = false;
                }
            }

            // Shrinks the form by the height of each hidden group. With both groups hidden, both
            // heights are subtracted, so the window fits the remaining controls.
            int offsetHeight = (grpBoxPosicion.Visible ? 0 : grpBoxPosicion.Height) + (gbNombre.Visible ? 0 : gbNombre.Height);
            if (offsetHeight > 0)
            {
                Size s = this.Size; s.Height -= offsetHeight; this.Size = s;
            }
        }
        #endregion

        #region Validacion control prefijo formulas

        private void txtFormulas_Validated(object sender, EventArgs e)
        {
            // Clears the error icon once the prefix passes validation.
            Errores.SetError((TextBox)sender, "");
        }

        private void txtFormulas_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Document mode has no formulas to name, so any text is accepted.
            if (_datosFormulas == null) return;

            // There is no return after this error, so the collision check below still runs on the
            // empty prefix and may replace this message.
            if (string.IsNullOrEmpty(tb.Text))
            {
                e.Cancel = true;
                Errores.SetError(tb, FormAgregarCaja_Resources.No_puede_estar_vacío);
            }

            string[] arNombres = _datosFormulas.GenerarNombresFormula(tb.Text);

            if (Global.ColeccionFormulasP.HayColisionNombresFormula(arNombres))
            {
                e.Cancel = true;
                Errores.SetError(tb, FormAgregarCaja_Resources.Ya_existe_una_Fórmula_con_ese_nombre);
            }
        }

        #endregion

        #region Control Word

        /// <summary>
        /// The first section seeds both flags, and each later section sets a flag to null where it
        /// differs. Example: odd/even on in section 1 and off in section 2 gives DifParImpar null.
        /// The loop stops early once both flags are null.
        /// </summary>
        private EstadoPieEncabezado GetEstadoPieEncabezado()
        {
            EstadoPieEncabezado state = new EstadoPieEncabezado()
            {
                DifParImpar = null,
                DifPortada = null,
            };
            Wd.Section[] arSec = this.GetSecciones();
            for (int i = 1; i <= arSec.Length; i++)
            {
                Wd.Section sec = arSec[i - 1];
                // The variable name says checkbox, but the value is read from the section's page
                // setup.
                bool currPageCheckboxState = sec.PageSetup.OddAndEvenPagesHeaderFooter != FALSE;
                bool firstPageCheckboxState = sec.PageSetup.DifferentFirstPageHeaderFooter != FALSE;

                if (i == 1)
                {
                    state.DifParImpar = currPageCheckboxState;
                    state.DifPortada = firstPageCheckboxState;
                    continue;
                }

                if (state.DifParImpar.HasValue || state.DifPortada.HasValue)
                {
                    if (state.DifParImpar.HasValue && state.DifParImpar.Value != currPageCheckboxState)
                    {
                        // Checkbox state is not always same
                        state.DifParImpar = null;
                    }
                    if (state.DifPortada.HasValue && state.DifPortada.Value != firstPageCheckboxState)
                    {
                        // Checkbox state is not always same
                        state.DifPortada = null;
                    }
                }
                else
                {
                    // There are no more checkbox states to check
                    break;
                }
            }
            return state;
        }

        /// <summary>
        /// The radio button chooses between the sections of the selection and all sections of the
        /// document. The 1-based COM collection is copied into a 0-based array.
        /// </summary>
        private Wd.Section[] GetSecciones()
        {
            Wd.Sections arSecSrc = (radSecActual.Checked ? Global.WordApp.Selection.Sections : Global.WordApp.ActiveDocument.Sections);
            Wd.Section[] arSec = new Wd.Section[arSecSrc.Count];
            for (int i = 1; i <= arSec.Length; i++)
            {
                arSec[i - 1] = arSecSrc[i];
            }
            return arSec;
        }

        private void InsertarCajetin()
        {
            // The unboxing cast needs SelectedValue to hold a boxed short; a value of any other
            // type throws here.
            CultureInfo[] arIdiomas = BBDD.CargarIdiomasPlantilla((short)cboIdiomas.SelectedValue);
            if (EsPlantilla)
            {
                // GenerarFinal runs before the collision recheck, so the prefix is checked against
                // the formula names as they are at this moment, not as they were at load.
                _datosFormulas.GenerarFinal(arIdiomas);

                string[] arNombres = _datosFormulas.GenerarNombresFormula(txtFormulasPrefijo.Text);
                if (!Global.ColeccionFormulasP.HayColisionNombresFormula(arNombres))
                {
                    for (int i = 0; i < _datosFormulas.Count; ++i)
                    {
                        // Each slot is replaced with what SyncFormula returns, so later steps work
                        // with the synced formula objects.
                        _datosFormulas[i] = Global.SyncFormula(_datosFormulas[i], false);
                    }
                }
                else
                {
                    // Returns without inserting anything. buttonOK carries DialogResult.OK, so the
                    // dialog still closes.
                    MessageBox.Show(FormAgregarCaja_Resources.No_se_han_podido_añadir_las_fórmulas_hay_colisiones_de_nombres);
                    return;
                }
                     
            }
            else
            {
                _datosCajetin.GenerarFinal(arIdiomas);
            }


            if (PosicionActualCursor)
            {
                Wd.Range wdRng = Global.WordApp.Selection.Range; //Range en Posición Actual Selección
                CrearTablaBase(ref wdRng, arIdiomas);
            }
            else //en la posición guardada del cajetín
            {
                // Sync checkbox states and variables to UI state of radio button sets
                Wd.Section[] arSec = this.GetSecciones();

                // Hidden boxes count as unchecked. Example: Odd only gives current=true and
                // even=false; Interior gives current and even; All gives all three.
                Func<CheckBox, bool> isChk = x => (x.Visible && x.Checked);
                bool chkPagCurrSel = isChk(cbxPagImpar) || isChk(cbxPagInterior) || isChk(cbxPagTodas);
                bool chkPagEvenSel = isChk(cbxPagPar) || isChk(cbxPagInterior) || isChk(cbxPagTodas);
                bool chkPagFirstSel = isChk(cbxPagPortada) || isChk(cbxPagTodas);
                bool chkEncabezadoActivo = radEncabezado.Checked;

                // Declared outside the loop, so a value set for one section carries into the next
                // unless a branch below reassigns it.
                bool? qCreateCurr = false, qCreateEven = false, qCreateFirst = false;

                // Holds the requested values of the previous section and drives the choice between
                // linking and creating a new table.
                bool? PrevSecQCreateCurr = false, PrevSecQCreateEven = false, PrevSecQCreateFirst = false;
                for (int i = 1; i <= arSec.Length; i++)
                {
                    bool differentFirstPage = false, oddAndEvenPages = false;

                    Wd.Section sec = arSec[i - 1];
                    Wd.HeadersFooters sPageHF = (chkEncabezadoActivo ? sec.Headers : sec.Footers);

                    differentFirstPage = sec.PageSetup.DifferentFirstPageHeaderFooter != FALSE;
                    oddAndEvenPages = sec.PageSetup.OddAndEvenPagesHeaderFooter != FALSE;

                    // Once set, this value stays true for all later sections.
                    if (chkPagCurrSel)
                    {
                        qCreateCurr = true;
                    }

                    // If the section has no separate even pages and both choices match, the
                    // primary header already covers even pages. If the choices differ, the
                    // even-page option is switched on for that section.
                    if (oddAndEvenPages)
                    {
                        qCreateEven = chkPagEvenSel;
                    }
                    else if (chkPagEvenSel == chkPagCurrSel)
                    {
                        qCreateEven = false;
                    }
                    else
                    {
                        sec.PageSetup.OddAndEvenPagesHeaderFooter = TRUE;
                        qCreateEven = chkPagEvenSel;
                    }

                    // When no branch runs, the cover page is not chosen, so the value stays false:
                    // every branch that runs with FirstSel false also assigns false.
                    if (differentFirstPage)
                    {
                        qCreateFirst = chkPagFirstSel;
                    }
                    else if (chkPagCurrSel == chkPagFirstSel)
                    {
                        qCreateFirst = false;
                    }
                    else if (chkPagFirstSel)
                    {
                        sec.PageSetup.DifferentFirstPageHeaderFooter = TRUE;
                        qCreateFirst = chkPagFirstSel;
                    }


                    //Crear el Cajetín en la sección actual en su caso (puede ser que por defecto ya hayan tablas de igual posición)
                    if (qCreateCurr == true)
                    {
                        // The primary slot holds odd pages when odd/even is on, and all pages
                        // otherwise.
                        Wd.HeaderFooter wdHF = sPageHF[Wd.WdHeaderFooterIndex.wdHeaderFooterPrimary];

                        if (i > 1 && PrevSecQCreateCurr == qCreateCurr) //es _Valor_Solicitado_, no _Valor_Efectivo_
                        {
                            wdHF.LinkToPrevious = true;
                        }
                        else
                        {
                            //Crear tabla con los datos del cajetin en HeaderFooter
                            Wd.Range wdRng = wdHF.Range;
                            // CrearTablaBase inserts into this section's own header or footer
                            // range.
                            CrearTablaBase(ref wdRng, arIdiomas);
                        }
                    }

                    //Crear el Cajetín en la páginas en su caso (puede ser que por defecto ya hayan tablas de igual posición)
                    if (qCreateEven == true)
                    {
                        Wd.HeaderFooter wdHF = sPageHF[Wd.WdHeaderFooterIndex.wdHeaderFooterEvenPages];

                        if (i > 1 && PrevSecQCreateEven == qCreateEven)
                        { wdHF.LinkToPrevious = true; }
                        else
                        {
                            Wd.Range wdRng = wdHF.Range;
                            CrearTablaBase(ref wdRng, arIdiomas);
                        }
                    }

                    //Crear el Cajetín en la primera página en su caso
                    if (qCreateFirst == true)
                    {
                        Wd.HeaderFooter wdHF = sPageHF[Wd.WdHeaderFooterIndex.wdHeaderFooterFirstPage];

                        if (i > 1 && PrevSecQCreateFirst == qCreateFirst)
                        { wdHF.LinkToPrevious = true; }
                        else
                        {
                            Wd.Range wdRng = wdHF.Range;
                            CrearTablaBase(ref wdRng, arIdiomas);
                        }
                    }

                    // Saved after all three slots are handled, so the next section compares
                    // against this section's requests.
                    PrevSecQCreateCurr = qCreateCurr;
                    PrevSecQCreateEven = qCreateEven;
                    PrevSecQCreateFirst = qCreateFirst;
                }
                
                
                // Index is the section's 1-based position in the whole document, used to find the
                // section that follows the processed ones.
                int iSecUltima = arSec[arSec.Length - 1].Index;
                
                // Unlinks the next section in each slot that received a table, so the table does
                // not spread past the chosen sections.
                if (Global.WordApp.ActiveDocument.Sections.Count > iSecUltima)
                {
                    Wd.Section sec = Global.WordApp.ActiveDocument.Sections[iSecUltima + 1];
                    Wd.HeadersFooters sPageHF = (chkEncabezadoActivo ? sec.Headers : sec.Footers);

                    if (PrevSecQCreateCurr == true)
                    {
                        sPageHF[Wd.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                    }

                    if (PrevSecQCreateEven == true)
                    {
                        sPageHF[Wd.WdHeaderFooterIndex.wdHeaderFooterEvenPages].LinkToPrevious = false;
                    }

                    if (PrevSecQCreateFirst == true)
                    {
                        sPageHF[Wd.WdHeaderFooterIndex.wdHeaderFooterFirstPage].LinkToPrevious = false;
                    }
                }
            }   //fin else de if (PosicionActualCursor)
        }

        /// <summary>
        /// Builds a 4x5 table in wdRng, fills its label cells, sizes the columns, then merges cells
        /// and fills the data cells through the IDatosCajetin chosen by EsPlantilla.
        /// </summary>
        private void CrearTablaBase(ref Wd.Range wdRng, CultureInfo[] listaIdiomas)
        {
            Global.WordApp.ScreenUpdating = false;

            //Añadir Tabla base con 4 filas y 5 columnas, con su formato de cuatro columnas
            Int32 nfilas = 4;
            Int32 ncolumnas = 5;

            //Insertar Tabla base con 4 filas y 5 columnas, con su formato de cuatro columnas
            Wd.Table wdTbl = Global.InsertarTabla(ref wdRng, nfilas, ncolumnas);

            //Rellenar Tabla con los textos
            string descripcionIdioma, codigo, titular, cudo, urlValidaccion, descripcion;
            // Per-language texts are joined in the order of listaIdiomas. Code and owner use "/",
            // and the description uses "  /  " and skips languages with empty text. Example: two
            // languages give "A/B".
            codigo = ""; titular = ""; cudo = ""; urlValidaccion = "URL"; descripcion = "";
            foreach (CultureInfo idioma in listaIdiomas)
            {
                if (codigo.Length > 0) { codigo += "/"; }
                if (titular.Length > 0) { titular += "/"; }
                titular += FormAgregarCaja_Resources.ResourceManager.GetString("NombreEntidad", idioma);

                codigo += FormAgregarCaja_Resources.ResourceManager.GetString("Código", idioma);

                // Global.TextosCajetin is looked up by culture name, for example "es-ES".
                descripcionIdioma = Global.TextosCajetin[idioma.Name];
                if (!string.IsNullOrEmpty(descripcionIdioma))
                {
                    if (descripcion.Length > 0) { descripcion += "  /  "; }
                    descripcion += descripcionIdioma;
                }
            }
            // Without a culture argument, ResourceManager uses the current UI culture, so this
            // label is not repeated per language.
            cudo = FormAgregarCaja_Resources.ResourceManager.GetString("Cudo");

            Wd.Document wdDoc = Global.WordApp.ActiveDocument;
            // Both branches go through the same interface, so the cell layout below is shared by
            // both modes.
            IDatosCajetin cajetin = (EsPlantilla? (IDatosCajetin)_datosFormulas : (IDatosCajetin)_datosCajetin);

            cajetin.InsertarTitulo(ref wdDoc, wdTbl.Cell(1, 1), codigo);
            cajetin.InsertarTitulo(ref wdDoc, wdTbl.Cell(2, 1), cudo);
            cajetin.InsertarTitulo(ref wdDoc, wdTbl.Cell(3, 1), urlValidaccion);

            cajetin.InsertarTitulo(ref wdDoc, wdTbl.Cell(1, 3), titular);

            //Ajustar el tamaño de texto de cada celda con las tablas mLMS
            wdTbl.AutoFitBehavior(Wd.WdAutoFitBehavior.wdAutoFitContent);
            // The refresh lets Word lay out the content-fitted table before its column widths are
            // read.
            Global.WordApp.ScreenRefresh();

            // Saves the content-fitted widths of the label columns 1 and 3. After fitting to the
            // window, they are restored so that only the other columns take up the extra width.
            float w1, w3;
            w1 = wdTbl.Columns[1].Width;
            w3 = wdTbl.Columns[3].Width;

            Global.WordApp.ScreenUpdating = false;
            wdTbl.AutoFitBehavior(Wd.WdAutoFitBehavior.wdAutoFitWindow);
            Global.WordApp.ScreenRefresh();
            wdTbl.Columns[1].SetWidth(w1, Wd.WdRulerStyle.wdAdjustFirstColumn);
            wdTbl.Columns[3].SetWidth(w3, Wd.WdRulerStyle.wdAdjustFirstColumn);
            Global.WordApp.ScreenRefresh();
            Global.WordApp.ScreenUpdating = true;

            // Filled after the widths are fixed, so these values do not change the label-column
            // sizes.
            cajetin.InsertarCodigoDoc(ref wdDoc, wdTbl.Cell(1, 2));
            cajetin.InsertarPoblacion(ref wdDoc, wdTbl.Cell(1, 4));
            cajetin.InsertarImgQR(ref wdDoc, wdTbl.Cell(1, 5));

            //Combinar celdas de la derecha de la tabla (columna 5 filas del 1 al 4)
            wdTbl.Cell(1, 5).TopPadding = 0;
            wdTbl.Cell(1, 5).BottomPadding = 0;
            wdTbl.Cell(1, 5).LeftPadding = 0;
            wdTbl.Cell(1, 5).RightPadding = 0;
            wdTbl.Cell(1, 5).WordWrap = false;
            wdTbl.Cell(1, 5).FitText  = true;
            // Padding, no wrap and fit-text are set before merging, so the merged column-5 cell
            // spanning rows 1 to 4 keeps them.
            wdTbl.Cell(1, 5).Merge(wdTbl.Cell(4, 5));
            wdTbl.Cell(1, 5).Range.ParagraphFormat.Alignment = Wd.WdParagraphAlignment.wdAlignParagraphCenter;

            // After this merge, cell (2,2) spans the former columns 2 to 4. That is why the fill
            // call addresses (2,2).
            wdTbl.Cell(2, 2).Merge(wdTbl.Cell(2, 4));   //segunda fila
            cajetin.InsertarCudo(ref wdDoc, wdTbl.Cell(2, 2));

            wdTbl.Cell(3, 2).Merge(wdTbl.Cell(3, 4));    //tercera fila
            cajetin.InsertarUrlValidacion(ref wdDoc, wdTbl.Cell(3, 2));
                        
            // After the merge, row 4 has the description cell and the merged column-5 cell.
            wdTbl.Cell(4, 1).Merge(wdTbl.Cell(4, 4));    //cuarta fila
            cajetin.InsertarDescripcion(ref wdDoc, wdTbl.Cell(4, 1), descripcion);
            
            wdTbl.Cell(4, 1).VerticalAlignment = Wd.WdCellVerticalAlignment.wdCellAlignVerticalCenter;

            // A final fit to the window evens out widths changed by the merges.
            wdTbl.AutoFitBehavior(Wd.WdAutoFitBehavior.wdAutoFitWindow);

            Global.WordApp.ScreenRefresh();
            Global.WordApp.ScreenUpdating = true;
        }

        /// <summary>
        /// Switches to normal view and turns off pagination and screen updating to speed up Word.
        /// </summary>
        private void TablaOptimizarRendimiento(Wd.Document wdDoc, Wd.Application wdApp)
        {
            //optimizar el rendimiento, DESACTIVANDO algunas características de Word
            wdDoc.ActiveWindow.View.Type = Wd.WdViewType.wdNormalView;
            wdApp.Options.Pagination = false;
            wdApp.ScreenUpdating = false;
        }
        #endregion

        #region Controles de la vista

        /// <summary>
        /// Botón salir
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Sets the result explicitly before closing, in addition to the button's designer
            // DialogResult.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Botón OK
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // After insertion, the view goes back to print layout and the cursor leaves the header
            // or footer. The view is switched again after SeekView, which runs between the two
            // calls.
            this.InsertarCajetin();

            CambiarVistaWord(Wd.WdViewType.wdPrintView);
            Global.WordApp.ActiveWindow.ActivePane.View.SeekView = Wd.WdSeekView.wdSeekMainDocument;
            CambiarVistaWord(Wd.WdViewType.wdPrintView);
        }
        private void CambiarVistaWord(Wd.WdViewType vista)
        {
            // With no split pane, the active pane's view is changed; otherwise the window view is
            // changed.
            if (Global.WordApp.ActiveWindow.View.SplitSpecial == Wd.WdSpecialPane.wdPaneNone)
            {
                Global.WordApp.ActiveWindow.ActivePane.View.Type = vista;
            }
            else
            {
                Global.WordApp.ActiveWindow.View.Type = vista;
            }
        }
        /// <summary>
        /// Cuando se carga el formulario.
        /// </summary>
        private void FormAgregarCaja_Load(object sender, EventArgs e)
        {
            // Load is where Inicializar runs, so a Close inside it ends the dialog before it is
            // first shown.
            this.Inicializar();
        }

        private void cbxTipoPag_CheckedChanged(object sender, EventArgs e)
        {
            // OK stays enabled only while at least one visible page-type box is checked. Checked
            // boxes that are hidden do not count.
            Func<CheckBox, bool> isChk = x => (x.Visible && x.Checked);
            this.buttonOK.Enabled = (isChk(cbxPagImpar) || isChk(cbxPagPar) || isChk(cbxPagInterior) || isChk(cbxPagPortada) || isChk(cbxPagTodas));
        }

        private void buttonCancel_MouseEnter(object sender, EventArgs e)
        {
            // While the pointer is over Cancel, focus leaving an invalid prefix box does not raise
            // Validating. This lets Cancel be clicked even when the prefix is empty or collides.
            this.AutoValidate = AutoValidate.Disable;
        }

        private void buttonCancel_MouseLeave(object sender, EventArgs e)
        {
            // Restores normal validation once the pointer leaves Cancel.
            this.AutoValidate = AutoValidate.Inherit;
        }
        #endregion

        #region Diseñador

        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private ErrorProvider Errores;
        private GroupBox gbNombre;
        private Label label2;
        private TextBox txtFormulasPrefijo;
        private GroupBox grpBoxPosicion;
        private Label label1;
        private CheckBox cbxPagImpar;
        private CheckBox cbxPagPar;
        private CheckBox cbxPagPortada;
        private RadioButton radSecActual;
        private RadioButton radTodoDoc;
        private Label label3;
        private Label label4;
        private Panel panel2;
        private Panel panel1;
        private RadioButton radPie;
        private RadioButton radEncabezado;
        private FlowLayoutPanel flowLayoutPanel1;
        private CheckBox cbxPagInterior;
        private Label label5;
        private CheckBox cbxPagTodas;
        private FlowLayoutPanel flowLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel3;
        private PictureBox imgCajetinEjemplo;
        private Panel panelEjemploImagen;
        private GroupBox grpBoxTextosIdioma;
        private ComboBox cboIdiomas;
        private Label lblIdioma;

        /// <summary>
        /// Disposes the designer container, which holds the ErrorProvider, then the form itself.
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
        /// Designer layout: builds the controls, applies localized resources and wires the Load,
        /// Validating, CheckedChanged, click and mouse handlers. Initial checks set Footer and
        /// Current section.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAgregarCaja));
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.Errores = new ErrorProvider(this.components);
            this.gbNombre = new GroupBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtFormulasPrefijo = new TextBox();
            this.grpBoxPosicion = new GroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.cbxPagPortada = new CheckBox();
            this.cbxPagInterior = new CheckBox();
            this.cbxPagImpar = new CheckBox();
            this.cbxPagPar = new CheckBox();
            this.cbxPagTodas = new CheckBox();
            this.label5 = new Label();
            this.panel2 = new Panel();
            this.radPie = new RadioButton();
            this.radEncabezado = new RadioButton();
            this.panel1 = new Panel();
            this.radTodoDoc = new RadioButton();
            this.radSecActual = new RadioButton();
            this.label4 = new Label();
            this.label3 = new Label();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.panelEjemploImagen = new Panel();
            this.imgCajetinEjemplo = new PictureBox();
            this.grpBoxTextosIdioma = new GroupBox();
            this.cboIdiomas = new ComboBox();
            this.lblIdioma = new Label();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.Errores)).BeginInit();
            this.gbNombre.SuspendLayout();
            this.grpBoxPosicion.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panelEjemploImagen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgCajetinEjemplo)).BeginInit();
            this.grpBoxTextosIdioma.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseEnter += new EventHandler(this.buttonCancel_MouseEnter);
            this.buttonCancel.MouseLeave += new EventHandler(this.buttonCancel_MouseLeave);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // Errores
            // 
            this.Errores.ContainerControl = this;
            // 
            // gbNombre
            // 
            resources.ApplyResources(this.gbNombre, "gbNombre");
            this.gbNombre.Controls.Add(this.label1);
            this.gbNombre.Controls.Add(this.label2);
            this.gbNombre.Controls.Add(this.txtFormulasPrefijo);
            this.gbNombre.Name = "gbNombre";
            this.gbNombre.TabStop = false;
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
            // txtFormulasPrefijo
            // 
            resources.ApplyResources(this.txtFormulasPrefijo, "txtFormulasPrefijo");
            this.txtFormulasPrefijo.Name = "txtFormulasPrefijo";
            this.txtFormulasPrefijo.Validating += new System.ComponentModel.CancelEventHandler(this.txtFormulas_Validating);
            this.txtFormulasPrefijo.Validated += new EventHandler(this.txtFormulas_Validated);
            // 
            // grpBoxPosicion
            // 
            resources.ApplyResources(this.grpBoxPosicion, "grpBoxPosicion");
            this.grpBoxPosicion.Controls.Add(this.flowLayoutPanel1);
            this.grpBoxPosicion.Controls.Add(this.label5);
            this.grpBoxPosicion.Controls.Add(this.panel2);
            this.grpBoxPosicion.Controls.Add(this.panel1);
            this.grpBoxPosicion.Controls.Add(this.label4);
            this.grpBoxPosicion.Controls.Add(this.label3);
            this.grpBoxPosicion.Name = "grpBoxPosicion";
            this.grpBoxPosicion.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.cbxPagPortada);
            this.flowLayoutPanel1.Controls.Add(this.cbxPagInterior);
            this.flowLayoutPanel1.Controls.Add(this.cbxPagImpar);
            this.flowLayoutPanel1.Controls.Add(this.cbxPagPar);
            this.flowLayoutPanel1.Controls.Add(this.cbxPagTodas);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cbxPagPortada
            // 
            resources.ApplyResources(this.cbxPagPortada, "cbxPagPortada");
            this.cbxPagPortada.Name = "cbxPagPortada";
            this.cbxPagPortada.UseVisualStyleBackColor = true;
            this.cbxPagPortada.CheckedChanged += new EventHandler(this.cbxTipoPag_CheckedChanged);
            // 
            // cbxPagInterior
            // 
            resources.ApplyResources(this.cbxPagInterior, "cbxPagInterior");
            this.cbxPagInterior.Name = "cbxPagInterior";
            this.cbxPagInterior.UseVisualStyleBackColor = true;
            this.cbxPagInterior.CheckedChanged += new EventHandler(this.cbxTipoPag_CheckedChanged);
            // 
            // cbxPagImpar
            // 
            resources.ApplyResources(this.cbxPagImpar, "cbxPagImpar");
            this.cbxPagImpar.Name = "cbxPagImpar";
            this.cbxPagImpar.UseVisualStyleBackColor = true;
            this.cbxPagImpar.CheckedChanged += new EventHandler(this.cbxTipoPag_CheckedChanged);
            // 
            // cbxPagPar
            // 
            resources.ApplyResources(this.cbxPagPar, "cbxPagPar");
            this.cbxPagPar.Name = "cbxPagPar";
            this.cbxPagPar.UseVisualStyleBackColor = true;
            this.cbxPagPar.CheckedChanged += new EventHandler(this.cbxTipoPag_CheckedChanged);
            // 
            // cbxPagTodas
            // 
            resources.ApplyResources(this.cbxPagTodas, "cbxPagTodas");
            this.cbxPagTodas.Name = "cbxPagTodas";
            this.cbxPagTodas.UseVisualStyleBackColor = true;
            this.cbxPagTodas.CheckedChanged += new EventHandler(this.cbxTipoPag_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.radPie);
            this.panel2.Controls.Add(this.radEncabezado);
            this.panel2.Name = "panel2";
            // 
            // radPie
            // 
            resources.ApplyResources(this.radPie, "radPie");
            this.radPie.Checked = true;
            this.radPie.Name = "radPie";
            this.radPie.TabStop = true;
            this.radPie.UseVisualStyleBackColor = true;
            // 
            // radEncabezado
            // 
            resources.ApplyResources(this.radEncabezado, "radEncabezado");
            this.radEncabezado.Name = "radEncabezado";
            this.radEncabezado.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.radTodoDoc);
            this.panel1.Controls.Add(this.radSecActual);
            this.panel1.Name = "panel1";
            // 
            // radTodoDoc
            // 
            resources.ApplyResources(this.radTodoDoc, "radTodoDoc");
            this.radTodoDoc.Name = "radTodoDoc";
            this.radTodoDoc.UseVisualStyleBackColor = true;
            // 
            // radSecActual
            // 
            resources.ApplyResources(this.radSecActual, "radSecActual");
            this.radSecActual.Checked = true;
            this.radSecActual.Name = "radSecActual";
            this.radSecActual.TabStop = true;
            this.radSecActual.UseVisualStyleBackColor = true;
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
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.panelEjemploImagen);
            this.flowLayoutPanel2.Controls.Add(this.grpBoxTextosIdioma);
            this.flowLayoutPanel2.Controls.Add(this.grpBoxPosicion);
            this.flowLayoutPanel2.Controls.Add(this.gbNombre);
            this.flowLayoutPanel2.Controls.Add(this.flowLayoutPanel3);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // panelEjemploImagen
            // 
            this.panelEjemploImagen.BackColor = SystemColors.Window;
            this.panelEjemploImagen.BorderStyle = BorderStyle.FixedSingle;
            this.panelEjemploImagen.Controls.Add(this.imgCajetinEjemplo);
            resources.ApplyResources(this.panelEjemploImagen, "panelEjemploImagen");
            this.panelEjemploImagen.Name = "panelEjemploImagen";
            // 
            // imgCajetinEjemplo
            // 
            resources.ApplyResources(this.imgCajetinEjemplo, "imgCajetinEjemplo");
            this.imgCajetinEjemplo.Image = ZenraVik.Properties.Resources._2018_04_26_09_24_19_CompatWindow;
            this.imgCajetinEjemplo.Name = "imgCajetinEjemplo";
            this.imgCajetinEjemplo.TabStop = false;
            // 
            // grpBoxTextosIdioma
            // 
            resources.ApplyResources(this.grpBoxTextosIdioma, "grpBoxTextosIdioma");
            this.grpBoxTextosIdioma.Controls.Add(this.cboIdiomas);
            this.grpBoxTextosIdioma.Controls.Add(this.lblIdioma);
            this.grpBoxTextosIdioma.Name = "grpBoxTextosIdioma";
            this.grpBoxTextosIdioma.TabStop = false;
            // 
            // cboIdiomas
            // 
            this.cboIdiomas.FormattingEnabled = true;
            resources.ApplyResources(this.cboIdiomas, "cboIdiomas");
            this.cboIdiomas.Name = "cboIdiomas";
            // 
            // lblIdioma
            // 
            resources.ApplyResources(this.lblIdioma, "lblIdioma");
            this.lblIdioma.Name = "lblIdioma";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel3.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // FormAgregarCaja
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.flowLayoutPanel2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAgregarCaja";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.FormAgregarCaja_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Errores)).EndInit();
            this.gbNombre.ResumeLayout(false);
            this.gbNombre.PerformLayout();
            this.grpBoxPosicion.ResumeLayout(false);
            this.grpBoxPosicion.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.panelEjemploImagen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgCajetinEjemplo)).EndInit();
            this.grpBoxTextosIdioma.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
