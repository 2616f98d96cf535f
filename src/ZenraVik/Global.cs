/*
 * Static hub of a Word add-in that finds, inserts and deletes merge fields in the active document
 * and keeps the shared caches and task panes in step. Fields are gathered section by section
 * (body, then headers, then footers) into one ordered stream. ProcesarCamposMergeField walks that
 * stream, pairs TableStart:/TableEnd: markers into nested regions, and sorts each field by whether
 * a loaded variable or formula refers to it. Insertion first moves the cursor out of any field it
 * sits in, checks that the target region matches the formula's region, and then adds fields at the
 * collapsed selection. The panel helpers need EnlazarControlPaneles to have run first. The
 * referenced/unreferenced split reads ListaVariablesP and ColeccionFormulasP, so it depends on
 * those lists being loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.WD;
using RENBEREX.Dallara.Combinacion;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;
using ZenraVik.Clases;
using AddinExpress.MSO;
using System.Globalization;

namespace ZenraVik
{
    /// <summary>
    /// Every member is static, so all panes and forms of the add-in share the same values.
    /// </summary>
    static class Global
    {
        /// <summary>
        /// Decides where DocAñadirCampoMergeField(nombre, titulo) types the title: before the field
        /// for Inicio, after it for Final, and not at all for any other value.
        /// </summary>
        public static PosicionTituloMergeField PonerTitulo;
        /// <summary>
        /// When true, a paragraph break is typed after each single field inserted by the public
        /// DocAñadirMergeField(formula) and by DocAñadirCampoMergeField(nombre, titulo).
        /// </summary>
        public static bool SaltoLinea;        
        private static string _ConexionSQL = null;
        /// <summary>
        /// Starts true and is cleared by every assignment to ConexionSQL; the public ConexionRota
        /// property lets other code set it again.
        /// </summary>
        private static bool _ConexionRota = true;
        public static CultureInfo IdiomaUsuario;
        public static ListaTextosCajetin TextosCajetin;

        public delegate void ConexionSQLChangedHandler(string conexionSQL);

        public static TipoDocActivo TipoDocActivo { get; set; }

        /// <summary>
        /// Raised from the ConexionSQL setter with the newly assigned string.
        /// </summary>
        public static event ConexionSQLChangedHandler ConexionSQLChanged;

        public static string ConexionSQL
        {
            get
            {
                return _ConexionSQL;
            }
            set
            {
                _ConexionSQL = value;
                _ConexionRota = false;
                // Handlers are invoked on every assignment, even when the value is unchanged or
                // null. They run synchronously inside the setter, after _ConexionRota has already
                // been cleared.
                if (ConexionSQLChanged != null)
                {
                    ConexionSQLChanged(_ConexionSQL);
                }

            }
        }

        public static bool PanelFormulasVisibleAlInicio { get; set; }
        public static bool PanelVariablesVisibleAlInicio { get; set; }
        public static bool PanelPlantillaVisibleAlInicio { get; set; }
        /// <summary>
        /// A new Settings instance is built on each read, so the value is the stored setting at
        /// call time.
        /// </summary>
        public static string UrlAyudaFormulas { get { return new Properties.Settings().UrlAyudaFormulas; } }
        public static Plantilla PlantillaActiva { get; set; }

        /// <summary>
        /// Every Word call in this class goes through the add-in module's current instance, so
        /// these members work only once that instance exists.
        /// </summary>
        public static Microsoft.Office.Interop.Word._Application WordApp { get { return AddinModule.CurrentInstance.WordApp; } }

        /// <summary>
        /// Display strings are resolved from resources once, when the class is first initialized,
        /// so they follow the UI culture in effect at that moment; the arrays below behave the same
        /// way.
        /// </summary>
        public readonly static string[] StrEntorno = new string[]{
            Global_Resources.Sin_restricción,
            Global_Resources.Tramitación,
            Global_Resources.Registro,
            Global_Resources.Solicitud                
        };

        public readonly static string[] StrEntornoArbol = new string[]{
            Global_Resources.Todos_los_entornos,
            Global_Resources.Entorno_tramitación,
            Global_Resources.Entorno_registro,
            Global_Resources.Entorno_solicitud                
        };

        public readonly static string[] StrTipoFormula = new string[]{
            Global_Resources.Normal,
            Global_Resources.Enumeración
        };

        public readonly static string[] StrFormatoVariable = new string[]{
            Global_Resources.Carácter,
            Global_Resources.Fecha,
            Global_Resources.Número,
            Global_Resources.Lógico,
            Global_Resources.Moneda,
            Global_Resources.Hora,
            Global_Resources.Opciones
        };

        /// <summary>
        /// Shared in-memory caches. EstaReferenciadoCampoMergeField reads ListaVariablesP and
        /// ColeccionFormulasP, SyncFormula appends new formulas to ColeccionFormulasP, and
        /// PlantillaAñadirVariableDesdeBiblioteca checks ListaVariablesP for duplicates.
        /// </summary>
        public static List<MngCatVariables> ListaCatsVariables = new List<MngCatVariables>();
        public static List<MngCatPlantillas> ListaCatsPlantillas = new List<MngCatPlantillas>();
        public static List<MngVariable> ListaVariables = new List<MngVariable>();
        public static List<MngVariablePlantilla> ListaVariablesP = new List<MngVariablePlantilla>();
        public static List<MngFormulaBiblioteca> ListaFormulasB = new List<MngFormulaBiblioteca>();
        public static ColeccionFormulasPlantilla ColeccionFormulasP = new ColeccionFormulasPlantilla();

        /// <summary>
        /// Set only by EnlazarControlPaneles. TablaPaneles, ActivarPanel and the other panel
        /// helpers index into these fields, so that call has to happen first.
        /// </summary>
        static ADXWordTaskPanesManager PanelManager;
        static ImageList PanelImageList;

        /// <summary>
        /// Returned by UndoRecordAtomic for Word major version 15 and above, and disposed by the
        /// using blocks around field insertions.
        /// </summary>
        public class UndoRecordAtomicDisposable : IDisposable
        {
            public UndoRecordAtomicDisposable()
            {

            }

            public void Dispose()
            {

            }

        }

        /// <summary>
        /// Stores the task-pane manager and its icon list for later use by the panel helpers; a
        /// second call replaces both.
        /// </summary>
        public static void EnlazarControlPaneles(ADXWordTaskPanesManager PanelManagerP, ImageList PanelImageListP)
        {
            PanelManager = PanelManagerP;
            PanelImageList = PanelImageListP;
        }


        /// <summary>
        /// Añade una imagen como InlineShape junto a la selección actual.
        /// </summary>
        /// <param name="bytesImagen"></param>
        public static void DocAñadirImagen(byte[] bytesImagen)
        {
            // GetTempFileName creates an empty temporary file. The finally block deletes it even
            // when writing or AddPicture throws, so no temporary image is left behind.
            string nombreTempFich = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllBytes(nombreTempFich, bytesImagen);

                Range aux = WordApp.Selection.Range;
                object oRngStart = WdCollapseDirection.wdCollapseStart;

                aux.Collapse(ref oRngStart);

                object missing1 = System.Type.Missing;
                object missing2 = System.Type.Missing;
                object missing3 = System.Type.Missing;
                // AddPicture reads the image back from the temporary path and inserts it as an
                // inline shape in the current selection's range.
                WordApp.Selection.Range.InlineShapes.AddPicture(nombreTempFich, ref missing1, ref missing2, ref missing3);
            }
            finally
            {
                System.IO.File.Delete(nombreTempFich);
            }
        }


        /// <summary>
        /// Wraps the active document's custom properties; any exception is swallowed and null is
        /// returned.
        /// </summary>
        public static PropiedadesDocumento DocGetPropiedades()
        {
            try
            {
                Microsoft.Office.Core.DocumentProperties customProp = AddinModule.CurrentInstance.WordApp.ActiveDocument.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                return new PropiedadesDocumento(customProp);

            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Scans the custom properties with a one-based loop, since COM collections start at 1, and
        /// returns the value of the first property whose name matches exactly, case included. No
        /// match, or any exception, gives null.
        /// </summary>
        public static object DocGetCustomProperty(string nombrePropiedad)
        {
            try
            {
                Microsoft.Office.Core.DocumentProperties customProp = AddinModule.CurrentInstance.WordApp.ActiveDocument.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                for (int k = 1; k <= customProp.Count; k++)
                {
                    DocumentProperty prop = customProp[k];
                    if (prop.Name == nombrePropiedad)
                    {
                        return prop.Value;
                    }

                }
            }
            catch
            {

            }
            return null;

        }

        /// <summary>
        /// True when Word has at least one open document.
        /// </summary>
        public static bool HayDocumentoActivo
        {
            get
            {
                return AddinModule.CurrentInstance.WordApp.Documents.Count > 0;
            }
        }

        public static bool ConexionRota
        {
            get { return _ConexionRota; }
            set { _ConexionRota = value; }
        }

        /// <summary>
        /// Full path and name of the active document, read from Word on each access.
        /// </summary>
        public static string RutaDocumentoActivo
        {
            get
            {
                return WordApp.ActiveDocument.FullName;
            }

        }

        /// <summary>
        /// A field counts as referenced when a loaded template variable or formula has the same
        /// full name, compared case-insensitively in the current culture; for example "Total"
        /// matches "TOTAL".
        /// </summary>
        public static bool EstaReferenciadoCampoMergeField(string nombreCompleto)
        {
            if (Global.ListaVariablesP.Any(v => v.NombreCompleto.Equals(nombreCompleto, StringComparison.CurrentCultureIgnoreCase)))
                return true;

            if (Global.ColeccionFormulasP.Any(v => v.NombreCompleto.Equals(nombreCompleto, StringComparison.CurrentCultureIgnoreCase)))
                return true;

            return false;

        }




        /// <summary>
        /// Each call re-reads every merge field of the active document through ListaFields and
        /// parses the regions again.
        /// </summary>
        public static ColeccionMergeFieldRegion<CampoMergeField> DocObtenColeccionMergeFieldRegion()
        {
            return ProcesarCamposMergeField(ListaFields());
        }
        /// <summary>
        /// Runs the same region parsing over plain names without touching the document. For
        /// example, ["TableStart:A", "X", "TableEnd:A"] yields no errors and puts X inside region
        /// A.
        /// </summary>
        public static ColeccionMergeFieldRegion<SimpleCampoMergeField> GenerarColeccionMergeFieldRegion(IEnumerable<string> listaCamposNombres)
        {
            return ProcesarCamposMergeField(listaCamposNombres.Select(c => new SimpleCampoMergeField(c)));           
        }

        /// <summary>
        /// Makes a single pass over the fields in order, with regionActual acting as a stack of
        /// open regions linked through Padre. Each field is recorded with the region that is open
        /// when it is met. Errors are collected as messages in Errores rather than thrown, so a
        /// malformed document still yields every field.
        /// </summary>
        private static ColeccionMergeFieldRegion<T> ProcesarCamposMergeField<T>(IEnumerable<T> camposMergeField) where T : ICampoMergeField
        {
            ColeccionMergeFieldRegion<T> resultado = new ColeccionMergeFieldRegion<T>();


            string inicioTabla = "TableStart:";
            string finalTabla = "TableEnd:";
            // Root region; the code treats Nivel 0 as meaning that no region is open.
            RegionID regionActual = new RegionID();

            List<MergeFieldEnRegion<T>> camposEnReg = new List<MergeFieldEnRegion<T>>();



            foreach (var f in camposMergeField)
            {
                var nombreEnDoc = f.NombreEnDoc;
                // The prefix tests ignore case, so "tablestart:Lineas" also opens a region.
                if (nombreEnDoc.StartsWith(inicioTabla, StringComparison.InvariantCultureIgnoreCase))
                {
                    string idTabla = nombreEnDoc.Substring(inicioTabla.Length);
                    // The opening marker is recorded in the enclosing region before the new child
                    // becomes current, so a TableStart marker belongs to the region outside the
                    // one it opens.
                    camposEnReg.Add(new MergeFieldEnRegion<T>(f, idTabla, regionActual));
                    regionActual = new RegionID(idTabla, regionActual);


                }
                else if (nombreEnDoc.StartsWith(finalTabla, StringComparison.InvariantCultureIgnoreCase))
                {
                    string idTabla = nombreEnDoc.Substring(finalTabla.Length);

                    // A TableEnd with no open region is reported and kept in the root region, and
                    // the region state stays as it was.
                    if (regionActual.Nivel == 0)
                    {
                        resultado.Errores.Add(string.Format(FormAgregarFormulas_Resources.Global_ProcesarCamposMergeField_Error_con__0___No_hay_ninguna_región_abierta, nombreEnDoc));
                        camposEnReg.Add(new MergeFieldEnRegion<T>(f, idTabla, regionActual));
                    }
                    else if (!regionActual.NombreSimple.Equals(nombreEnDoc.Substring(finalTabla.Length), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A TableEnd whose name differs from the innermost open region is reported
                        // and does not close that region. Later fields stay in the region, and it
                        // can also be reported as unclosed at the end.
                        resultado.Errores.Add(string.Format(FormAgregarFormulas_Resources.Error_con__0___No_corresponde_con_la_región_abierta__1_, nombreEnDoc, regionActual.NombreCompleto));
                        camposEnReg.Add(new MergeFieldEnRegion<T>(f, idTabla, regionActual));
                    }
                    else
                    {
                        // On a matching end the region is closed first, so the end marker is also
                        // recorded in the enclosing region. Tracing TableStart:A, X, TableEnd:A
                        // puts both markers in the root and X in A.
                        regionActual = regionActual.Padre;
                        camposEnReg.Add(new MergeFieldEnRegion<T>(f, idTabla, regionActual));
                    }
                }
                else
                {

                    // Ordinary fields keep their full document name and take the innermost open
                    // region.
                    camposEnReg.Add(new MergeFieldEnRegion<T>(f, f.NombreEnDoc, regionActual));
                }
            }




            // Only the innermost still-open region is reported. If A contains an unclosed B, only
            // B's full name appears, even when A is unclosed too.
            if (regionActual.Nivel > 0)
            {
                resultado.Errores.Add(string.Format(FormAgregarFormulas_Resources.La_región__0__no_está_cerrada, regionActual.NombreCompleto));
            }

            // Every parsed field, markers included, goes into exactly one of ListaCamposOK or
            // ListaCamposSinRef, decided by EstaReferenciadoCampoMergeField. ListaTodos keeps the
            // full list in document order.
            foreach (MergeFieldEnRegion<T> c in camposEnReg)
            {
                if (EstaReferenciadoCampoMergeField(c.NombreCompleto))
                {
                    resultado.ListaCamposOK.Add(c);
                }
                else
                    resultado.ListaCamposSinRef.Add(c);
            }

            resultado.ListaTodos = camposEnReg;


            return resultado;

        }

        /// <summary>
        /// Removes every field whose full name matches, ignoring case. The document is scanned once
        /// before anything is removed, and a name with no match does nothing.
        /// </summary>
        public static void DocEliminarCampo(string nombreCompleto)
        {
            foreach (var c in DocObtenColeccionMergeFieldRegion().ListaTodos.Where(c => string.Equals(c.NombreCompleto, nombreCompleto, StringComparison.CurrentCultureIgnoreCase)))
            {

                c.CampoData.Eliminar();

            }
        }

        /// <summary>
        /// Same as the single-name overload for a set of names, with one document scan; an empty
        /// array removes nothing.
        /// </summary>
        public static void DocEliminarCampo(string[] nombresCompletoEliminar)
        {

            foreach (var campo in DocObtenColeccionMergeFieldRegion().ListaTodos)
            {
                if (nombresCompletoEliminar.Any(nombreEliminar => string.Equals(nombreEliminar, campo.NombreCompleto, StringComparison.CurrentCultureIgnoreCase)))
                {
                    campo.CampoData.Eliminar();
                }
            }
        }


        /// <summary>
        /// Works out which region new content at the cursor would land in. DocPrepararInsercion
        /// runs first and may move the selection out of a field, so every later position test uses
        /// the adjusted cursor. The nearest field before the cursor decides; only when there is
        /// none does the first field after it decide, and with no fields at all the root region is
        /// returned.
        /// </summary>
        public static RegionID ObtenRegionDestinoInsercion()
        {
            Global.DocPrepararInsercion();

            MergeFieldEnRegion<CampoMergeField> anterior = null;
            MergeFieldEnRegion<CampoMergeField> posterior = null;

            bool esAnterior = true;
            foreach (var c in Global.ListaFieldsSeccionActiva())
            {

                // Leading fields count as "before" while they are unlinked or cold, or while their
                // result ends before the cursor; the last such field wins. The first field that
                // fails this test ends the phase and is never treated as "before".
                if (esAnterior)
                {
                    if (c.CampoData.Field.Kind == WdFieldKind.wdFieldKindNone ||
                        c.CampoData.Field.Kind == WdFieldKind.wdFieldKindCold ||
                        c.CampoData.Field.Result.End < Global.WordApp.Selection.Range.Start)
                    {
                        anterior = c;
                        continue;
                    }
                    esAnterior = false;
                }


                // After the "before" phase, the first field whose result starts past the cursor is
                // the "after" field; fields that straddle the cursor are passed over.
                if (c.CampoData.Field.Result.Start > Global.WordApp.Selection.Range.Start)
                {
                    posterior = c;
                    break;

                }
            }

            if (anterior != null)
            {
                // After a TableStart the cursor is inside the region being opened. After a
                // TableEnd or a plain field it shares that field's region, which for a TableEnd is
                // already the outer one, because end markers are recorded in the parent.
                switch (anterior.Tipo)
                {
                    case TipoCampoMergeField.TableStart:
                        return anterior.PerteneceRegion.CrearRegionHijo(anterior.NombreVar);
                    case TipoCampoMergeField.TableEnd:
                        return anterior.PerteneceRegion;
                    case TipoCampoMergeField.Standard:

                        return anterior.PerteneceRegion;
                    default:
                        return anterior.PerteneceRegion;
                }
            }
            else if (posterior != null)
            {
                // With only a following field: before a TableStart the cursor is outside that
                // region. Before a TableEnd it is still inside the region that marker closes,
                // which is why the child is built from the marker's name.
                switch (posterior.Tipo)
                {
                    case TipoCampoMergeField.TableStart:
                        return posterior.PerteneceRegion;
                    case TipoCampoMergeField.TableEnd:
                        return posterior.PerteneceRegion.CrearRegionHijo(posterior.NombreVar);
                    case TipoCampoMergeField.Standard:

                        return posterior.PerteneceRegion;
                    default:
                        return posterior.PerteneceRegion;
                }
            }

            return new RegionID();
        }

        /// <summary>
        /// Compares the formula's region with the target region using ==; on a mismatch the reason
        /// names both full names. Because it calls ObtenRegionDestinoInsercion, the check also
        /// moves the cursor the way DocPrepararInsercion does.
        /// </summary>
        public static bool EsCompatibleInsercion(MngFormulaPlantilla formula, out string razonIncompatibilidad)
        {


            var region = Global.ObtenRegionDestinoInsercion();

            if (formula.PerteneceRegion == region)
            {
                razonIncompatibilidad = null;
                return true;
            }


            razonIncompatibilidad = string.Format(FormAgregarFormulas_Resources.IncompatibleInsercionCampo, formula.PerteneceRegion.NombreCompleto, region.NombreCompleto);

            return false;
        }



        /// <summary>
        /// Chooses the disposable that the insertion methods wrap in a using block. WordApp.Version
        /// is parsed as a System.Version, so "16.0" gives major 16 and selects
        /// UndoRecordAtomicDisposable, while "14.0" gives EmptyDisposable.
        /// </summary>
        public static IDisposable UndoRecordAtomic()
        {
            Version version = new Version(WordApp.Version);

            if (version.Major >= 15) // sólo para word 2013 y superiores no hay problemas con AutoRevert;
            {
                return new UndoRecordAtomicDisposable();
            }

            return new EmptyDisposable();

        }


        /// <summary>
        /// Inserts one ordinary formula field. An incompatible target region shows an error box and
        /// inserts nothing. A region-marker formula throws, because markers are inserted in pairs
        /// by DocAñadirMergeFieldFormulaMarcadorRegion.
        /// </summary>
        public static void DocAñadirMergeField(MngFormulaPlantilla formula)
        {
            string razonIncompatibilidad;
            if (!Global.EsCompatibleInsercion(formula, out razonIncompatibilidad))
            {
                MessageBox.Show(razonIncompatibilidad, FormAgregarFormulas_Resources.Titulo_destino_incompatible, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (formula.EsMarcadorRegion)
                throw new Exception("Error en la implementación. No es posible añadir campo fórmula EsMarcadorRegion=True utilizando este método");

            using (Global.UndoRecordAtomic())
            {
                DocAñadirMergeField(formula, 0);

                // The optional paragraph break is typed inside the same using block as the field.
                if (Global.SaltoLinea)
                    WordApp.Selection.TypeParagraph();
            }

        }

        /// <summary>
        /// Public entry point for inserting a whole region from a marker formula. It uses the same
        /// compatibility check, but here the formula must be a marker; the inner overload's success
        /// flag is not passed back to the caller.
        /// </summary>
        public static void DocAñadirMergeFieldFormulaMarcadorRegion(MngFormulaPlantilla formula, bool recursivo, bool formatoTabla)
        {
            string razonIncompatibilidad;
            if (!Global.EsCompatibleInsercion(formula, out razonIncompatibilidad))
            {
                MessageBox.Show(razonIncompatibilidad, FormAgregarFormulas_Resources.Titulo_destino_incompatible, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!formula.EsMarcadorRegion)
                throw new Exception("Error en la implementación. No es posible añadir campo fórmula EsMarcadorRegion=False utilizando este método");
            using (Global.UndoRecordAtomic())
            {


                DocAñadirMergeFieldFormulaMarcadorRegion(formula, recursivo, formatoTabla, 0);
            }
        }

        /// <summary>
        /// Writes a region as TableStart, its children and TableEnd, either as plain paragraphs or
        /// as a two-row Word table. In paragraph mode, nested marker children are expanded only
        /// when recursivo is true and are otherwise left out, while each ordinary child gets
        /// nivelSangrado tabs and a paragraph break. Returns false only when table mode fails.
        /// </summary>
        private static bool DocAñadirMergeFieldFormulaMarcadorRegion(MngFormulaPlantilla formula, bool recursivo, bool formatoTabla, int nivelSangrado)
        {
            if (!formatoTabla)
            {
                MngFormulaPlantilla[] hijos = formula.ObtenHijos().ToArray();

                // The region's start and end markers are typed without tabs; only the children are
                // indented.
                DocAñadirCampoMergeField("TableStart:" + formula.NombreVariable);

                for (int i = 0; i < hijos.Length; i++)
                {

                    if (!hijos[i].EsMarcadorRegion)
                    {
                        DocAñadirMergeField(hijos[i], nivelSangrado);
                        WordApp.Selection.TypeParagraph();

                    }
                    else if (recursivo)
                    {
                        // Nested regions are written one tab level deeper, so a field two regions
                        // down gets two tabs.
                        DocAñadirMergeFieldFormulaMarcadorRegion(hijos[i], true, false, nivelSangrado + 1);
                    }
                }

                DocAñadirCampoMergeField("TableEnd:" + formula.NombreVariable);


            }
            else  //presentación en formato tabla
            {
                Range rng = WordApp.Selection.Range;
                MngFormulaPlantilla[] hijos;

                try
                {
                    // The table's columns are the ordinary children plus, when recursivo is true,
                    // the nested marker children. For children X, Y and marker M this gives three
                    // columns with recursivo and two without.
                    hijos = formula.ObtenHijos().Where(f => !f.EsMarcadorRegion | recursivo).ToArray();

                    // Screen updating is turned back on at the end, or in the catch below.
                    WordApp.ScreenUpdating = false;
                    // Row 1 holds the column headers and row 2 the fields; InsertarTabla may split
                    // or step around an existing table at the cursor.
                    Table tbl = Global.InsertarTabla(ref rng, 2, hijos.Length);

                    Int32 i = 1;
                    foreach (var h in hijos)
                    {
                        // Header cell for column i, styled and filled with the child's variable
                        // name.
                        Cell cell = tbl.Cell(1, i);


                        cell.Shading.BackgroundPatternColor = (WdColor)11776947;
                        cell.Range.Font.Name = "Tahoma";
                        cell.Range.Font.Size = 10f;
                        cell.Range.Font.Bold = 1;
                        cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

                        cell.Range.Collapse(WdCollapseDirection.wdCollapseStart);

                        cell.Range.Text = h.NombreVariable;


                        // The fields of a data cell are all added at the same collapsed range. The
                        // first column's cell also gets the region's TableStart and the last
                        // column's cell its TableEnd, so the data row spans the whole region; with
                        // a single child both markers go into that one cell.
                        if (!h.EsMarcadorRegion)
                        {

                            Range rango = tbl.Cell(2, i).Range;
                            rango.Font.Name = "Tahoma";
                            rango.Font.Size = 10f;
                            rango.Collapse(WdCollapseDirection.wdCollapseEnd);

                            if (i == hijos.Length)
                            {
                                WordApp.ActiveDocument.Fields.Add(rango,
                                                              Type: Microsoft.Office.Interop.Word.WdFieldType.wdFieldMergeField,
                                                              Text: "TableEnd:" + formula.NombreVariable,
                                                              PreserveFormatting: true);
                            }

                            WordApp.ActiveDocument.Fields.Add(rango,
                                                          Type: Microsoft.Office.Interop.Word.WdFieldType.wdFieldMergeField,
                                                          Text: h.NombreVariable,
                                                          PreserveFormatting: true);
                            if (i == 1)
                            {
                                WordApp.ActiveDocument.Fields.Add(rango,
                                                             Type: Microsoft.Office.Interop.Word.WdFieldType.wdFieldMergeField,
                                                             Text: "TableStart:" + formula.NombreVariable,
                                                             PreserveFormatting: true);
                            }


                        }
                        else if (recursivo)
                        {

                            // A nested marker child is written into its data cell by selecting the
                            // collapsed cell range and recursing in paragraph mode at indent 0.
                            // This types that child's own TableStart…TableEnd block in the cell.
                            Range rango = tbl.Cell(2, i).Range;

                            if (i == hijos.Length)
                            {
                                rango.Font.Name = "Tahoma";
                                rango.Font.Size = 10f;
                                rango.Collapse(WdCollapseDirection.wdCollapseEnd);

                                WordApp.ActiveDocument.Fields.Add(rango,
                                                              Type: Microsoft.Office.Interop.Word.WdFieldType.wdFieldMergeField,
                                                              Text: "TableEnd:" + formula.NombreVariable,
                                                              PreserveFormatting: true);
                            }

                            rango.Collapse(WdCollapseDirection.wdCollapseEnd);


                            rango.Select();
                            DocAñadirMergeFieldFormulaMarcadorRegion(h, true, false, 0);


                            if (i == 1)
                            {
                                rango.Font.Name = "Tahoma";
                                rango.Font.Size = 10f;
                                rango.Collapse(WdCollapseDirection.wdCollapseEnd);
                                WordApp.ActiveDocument.Fields.Add(rango,
                                                             Type: Microsoft.Office.Interop.Word.WdFieldType.wdFieldMergeField,
                                                             Text: "TableStart:" + formula.NombreVariable,
                                                             PreserveFormatting: true);
                            }
                        }

                        i++;

                    }

                    // Columns are fitted to the window once every cell is filled, and screen
                    // updating is restored before the try block ends.
                    tbl.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitWindow);

                    WordApp.ScreenRefresh();
                    WordApp.ScreenUpdating = true;

                }
                catch (Exception)
                {
                    // Any Word error in table mode restores screen updating, shows a warning and
                    // reports failure; cells filled before the error stay in the document.
                    WordApp.ScreenUpdating = true;
                    MessageBox.Show(Global_Resources.No_es_posible_añadir_campos_en_la_posicion_actual,
                    Global_Resources.Error_al_insertar_campo,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                    return false;

                }

                // Reached only on success; leaves the cursor collapsed at the start of the current
                // selection.
                WordApp.Selection.Collapse(WdCollapseDirection.wdCollapseStart);
            }

            return true;

        }
        /// <summary>
        /// Prepares the insertion point and adds a numRows × numCols table there, returned with its
        /// width type set to points and its shading cleared. The range is passed by ref because, in
        /// the case just after a table, the caller's variable is replaced by the range that follows
        /// that table.
        /// </summary>
        public static Table InsertarTabla(ref Range wdRng, int numRows, int numCols)
        {
            object DefaultTable = WdDefaultTableBehavior.wdWord9TableBehavior;
            object AutoFit = WdAutoFitBehavior.wdAutoFitWindow;

            object oColapsoInicio = WdCollapseDirection.wdCollapseStart;


            wdRng.Select();
            object missing1 = System.Type.Missing;
            object missing2 = System.Type.Missing;
            // Deleting the selected range first means any selected text is replaced by the table.
            WordApp.Selection.Delete(ref missing1, ref missing2);//esto es equivalente a Ctrl+Supr en versiones anteriores de Word

            wdRng.Collapse(ref oColapsoInicio); /*vuelvo a establecer el rango al rango inicial*/

            // When the collapsed point touches a table, the first table containing it decides the
            // case: 0 at its start, 2 at its end, 3 one position before its end, and 1 anywhere
            // else inside. For a table spanning 100–200, a point at 100 gives 0, 200 gives 2, 199
            // gives 3 and 150 gives 1. If no table contains the point, -1 leaves the range as it
            // is.
            if (wdRng.Tables.Count > 0)
            {
                //buscar si la selección está dentro o adyancente una tabla existente
                int posicion = wdRng.Start;
                Table tb = null;
                short situacion = -1;
                for (int i = 1; i <= wdRng.Tables.Count; i++)
                {
                    tb = wdRng.Tables[i];
                    if (wdRng.Tables[i].Range.Start <= posicion && wdRng.Tables[i].Range.End >= posicion)
                    {
                        if (wdRng.Tables[i].Range.Start == posicion)
                        {
                            situacion = 0;
                            break;
                        }
                        if (wdRng.Tables[i].Range.End == posicion)
                        {
                            situacion = 2;
                            break;
                        }
                        if (wdRng.Tables[i].Range.End == posicion + 1) //adyacente al final de una tabla, seguida de "Después"
                        {
                            situacion = 3; // es un caso especial de la situación 1
                            break;
                        }

                        situacion = 1;
                        break;
                    }
                }

                switch (situacion)
                {
                    case 0: //la selección es el principio de una tabla, se inserta tabla antes del principio actual
                        wdRng.InsertParagraphBefore();
                        wdRng.Collapse(ref oColapsoInicio);
                        break;
                    case 1: //la selección está dentro de una tabla, se inserta una línea en blanco tras la selección
                        Range rangoTablaActual = tb.Range;
                        rangoTablaActual.Collapse(ref oColapsoInicio);

                        wdRng.InsertParagraphAfter();
                        wdRng.Collapse(ref oColapsoInicio);

                        break;

                    case 2: //la selección es final de una tabla, ir al final de la actual e insertar línea en blanco

                        wdRng.InsertParagraphAfter();
                        wdRng.Collapse(ref oColapsoInicio);
                        break;
                    case 3:
                        wdRng = tb.Range;
                        // Takes the range following the table and collapses to its start, so the
                        // new table goes after the existing one.
                        wdRng = wdRng.Next();
                        wdRng.Collapse(ref oColapsoInicio);
                        break;
                    default:

                        break;
                }
            }



            // The new table is added at the prepared range with Word9 table behaviour and window
            // autofit.
            Table newtb = wdRng.Tables.Add(wdRng, numRows, numCols, ref DefaultTable, ref AutoFit);
            newtb.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
            newtb.Shading.Texture = WdTextureIndex.wdTextureNone;

            newtb.Shading.ForegroundPatternColor = WdColor.wdColorAutomatic;
            newtb.Shading.BackgroundPatternColor = WdColor.wdColorAutomatic;


            return newtb;
        }



        /// <summary>
        /// Inserts the formula's field at the given indent and then clears its unused flags.
        /// NoUsada is cleared in memory and also persisted through BBDD, while NoUsadaDocActual
        /// changes only in memory.
        /// </summary>
        static void DocAñadirMergeField(MngFormulaPlantilla formula, int nivelSangrado)
        {
            DocAñadirCampoMergeField(formula.NombreVariable, nivelSangrado);

            if (formula.NoUsada)
            {
                formula.NoUsada = false;
                BBDD.SetNoUsadaFormulaPlantilla(formula.IDFormula, false);

            }                        

            
            

            if (formula.NoUsadaDocActual)
            {
                formula.NoUsadaDocActual = false;
            }
        }



        /// <summary>
        /// Library variables are inserted by name, with their title placed according to
        /// PonerTitulo.
        /// </summary>
        public static void DocAñadirMergeField(MngVariable var)
        {
            DocAñadirCampoMergeField(var.Nombre, var.Titulo);
        }

        /// <summary>
        /// Inserts the template variable's library variable, then clears its unused flags; only
        /// NoUsada is persisted through BBDD.
        /// </summary>
        public static void DocAñadirMergeField(MngVariablePlantilla varP)
        {
            DocAñadirMergeField(varP.Variable);

            if (varP.NoUsada)
            {
                varP.NoUsada = false;
                BBDD.SetNoUsadaVariablePlantilla(varP.Variable.IDVar, false);
            }

            if (varP.NoUsadaDocActual)
            {
                varP.NoUsadaDocActual = false;
            }
        }

        /// <summary>
        /// Si no estamos en un campo, situa el cursor a la derecha de la inserción del último
        /// campo existente antes de la posición del cursor
        /// </summary>
        public static void DocPrepararInsercion()
        {
            // Collapsing first turns the cursor into a single position, so the field search below
            // tests one point.
            WordApp.Selection.Collapse(WdCollapseDirection.wdCollapseStart);

            // Finds the first field in the active section whose result spans the cursor. With
            // results at 0–5, 10–20 and 30–40 and the cursor at 15, the field at 10–20 is found.
            var campoAnterior = Global.ListaFieldsSeccionActiva(WordApp.Selection.Range.Start).FirstOrDefault();
            if (campoAnterior != null)
            {

                // Selecting from Start+1 to End+1 and collapsing to the end leaves the cursor one
                // position past the field result; for a result of 10–20 the cursor moves to 21.
                WordApp.Selection.SetRange(campoAnterior.CampoData.Field.Result.Start + 1, campoAnterior.CampoData.Field.Result.End + 1);
                WordApp.Selection.Collapse(WdCollapseDirection.wdCollapseEnd);
            }
        }



        /// <summary>
        /// Types nivelSangrado tab characters, then adds a MERGEFIELD whose code text is nombre at
        /// the collapsed selection. If Word refuses the field, a warning is shown and false is
        /// returned, and the tabs already typed remain.
        /// </summary>
        public static bool DocAñadirCampoMergeField(string nombre, int nivelSangrado = 0)
        {
            for (int i = 0; i < nivelSangrado; i++)
            {
                WordApp.Selection.TypeText("\t");
            }
            WordApp.Selection.Collapse(WdCollapseDirection.wdCollapseStart);
            Range rng = WordApp.Selection.Range;
            object fieldType = WdFieldType.wdFieldMergeField;
            object preserveFormatting = true;

            try
            {
                WordApp.ActiveDocument.Fields.Add(rng, Type: ref fieldType, Text: nombre, PreserveFormatting: ref preserveFormatting);
            }
            catch
            {
                MessageBox.Show(Global_Resources.No_es_posible_añadir_campos_en_la_posicion_actual,
                     Global_Resources.Error_al_insertar_campo,
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning);
                return false;
            }

            // Collapses again after the field is added, so the selection is left as a single
            // point.
            WordApp.Selection.Collapse(WdCollapseDirection.wdCollapseStart);

            return true;

        }
        /// <summary>
        /// DocPrepararInsercion runs first, so the title and the field never land inside an
        /// existing field. If the insertion fails the method stops: neither the trailing title nor
        /// the paragraph break is added, though a leading title already typed stays.
        /// </summary>
        public static void DocAñadirCampoMergeField(string nombre, string titulo)
        {
            DocPrepararInsercion();


            if (PonerTitulo == PosicionTituloMergeField.Inicio && !string.IsNullOrEmpty(titulo))
            {
                WordApp.Selection.TypeText(titulo + " ");

            }
            if (!DocAñadirCampoMergeField(nombre, 0))
                return;


            if (PonerTitulo == PosicionTituloMergeField.Final && !string.IsNullOrEmpty(titulo))
            {
                WordApp.Selection.TypeText(" " + titulo);

            }


            if (SaltoLinea)
                WordApp.Selection.TypeParagraph();

        }

        /// <summary>
        /// Retorna sólo los caracteres considerados válidos para un nombre de campo
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string FiltrarCaracteresNoValidosFormula(string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);


            for (int i = 0; i < str.Length; i++)
            {

                // Upper- and lower-case letters (ñ included), Unicode numeric characters and
                // underscore are kept; every other character becomes one underscore, so the output
                // has the same length. For example, "Año fiscal-2" becomes "Año_fiscal_2". Null
                // input throws when Length is read.
                if (char.IsLower(str, i) || char.IsUpper(str, i) || char.IsNumber(str, i) || str[i] == '_')
                {
                    sb.Append(str[i]);

                }
                else
                {
                    sb.Append("_");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Valid exactly when filtering changes nothing. With a null owner the warning box is
        /// skipped, but the result is still false.
        /// </summary>
        public static bool ValidarFormula(IWin32Window owner, string str)
        {

            if (FiltrarCaracteresNoValidosFormula(str) != str)
            {
                if (owner != null)
                    MessageBox.Show(owner,
                        Global_Resources.El_prefijo_de_la_fórmula_contiene_caracteres_no_válidosnSolo_están_permitidosn1_AZn2_azn3_09n4__,
                        Properties.Resources.Error,
                         MessageBoxButtons.OK,
                         MessageBoxIcon.Warning);

                return false;
            }

            return true;

        }



        /// <summary>
        /// Reads the fields of one footer of a section when called; filtering to merge fields and
        /// tagging each with its section and footer index happen lazily, as the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<CampoMergeField> ListaFieldsFooter(int seccion, WdHeaderFooterIndex headerFooterIndex)
        {
            return AddinModule.CurrentInstance.WordApp.ActiveDocument.Sections[seccion].Footers[headerFooterIndex].Range.Fields.
                Cast<Field>()
                .Where(CampoMergeField.EsMergeField).Select(f => new CampoMergeField(f, SeccionEnDocumento.DefinirPie(seccion, headerFooterIndex)));

        }

        /// <summary>
        /// Header counterpart of ListaFieldsFooter, tagging each field with its section and header
        /// index.
        /// </summary>
        public static IEnumerable<CampoMergeField> ListaFieldsHeader(int seccion, WdHeaderFooterIndex headerFooterIndex)
        {
            return AddinModule.CurrentInstance.WordApp.ActiveDocument.Sections[seccion].Headers[headerFooterIndex].Range.Fields.
                Cast<Field>()
                .Where(CampoMergeField.EsMergeField).Select(f => new CampoMergeField(f, SeccionEnDocumento.DefinirCabecera(seccion, headerFooterIndex)));


        }

        /// <summary>
        /// Body counterpart, tagging each field with its section only.
        /// </summary>
        public static IEnumerable<CampoMergeField> ListaFieldsBody(int seccion)
        {
            return AddinModule.CurrentInstance.WordApp.ActiveDocument.Sections[seccion].Range.Fields.
                Cast<Field>()
                .Where(CampoMergeField.EsMergeField).Select(f => new CampoMergeField(f, SeccionEnDocumento.DefinirCuerpo(seccion)));

        }


        /// <summary>
        /// Returns the fields of the active section whose result spans posicion. SkipWhile drops
        /// leading unlinked or cold fields and fields ending before the point, and TakeWhile stops
        /// at the first field that starts after it. This relies on the fields being in document
        /// order.
        /// </summary>
        public static IEnumerable<MergeFieldEnRegion<CampoMergeField>> ListaFieldsSeccionActiva(int posicion)
        {
            return ListaFieldsSeccionActiva().SkipWhile(f => f.CampoData.Field.Kind == WdFieldKind.wdFieldKindNone ||
                                                                   f.CampoData.Field.Kind == WdFieldKind.wdFieldKindCold ||
                                                                   f.CampoData.Field.Result.End < posicion)

                                                        .TakeWhile(f => f.CampoData.Field.Result.Start <= posicion);
        }

        /// <summary>
        /// Narrows all document fields to the part that holds the selection. In the body, fields
        /// from any section the selection touches are kept. In a header or footer, only fields of
        /// that same kind, in the selection's first section and with the same header/footer index,
        /// are kept. A header/footer selection with no sections gives an empty sequence.
        /// </summary>
        public static IEnumerable<MergeFieldEnRegion<CampoMergeField>> ListaFieldsSeccionActiva()
        {
            IEnumerable<MergeFieldEnRegion<CampoMergeField>> lista = DocObtenColeccionMergeFieldRegion().ListaTodos;
            Selection seleccion = WordApp.Selection;

            if (seleccion.HeaderFooter == null)
            {


                List<int> listaSecciones = seleccion.Sections.Cast<Section>().Select(s => s.Index).ToList();
                // The section indexes are copied into a list once, so each per-field test checks
                // that list instead of asking Word again.
                lista = lista.Where(f => f.CampoData.SeccionEnDoc.Tipo == TipoPosicion.Cuerpo).Where(f => listaSecciones.Contains(f.CampoData.SeccionEnDoc.IndexSeccion));


            }
            else if (seleccion.Sections.Count < 1)
            {
                return Enumerable.Empty<MergeFieldEnRegion<CampoMergeField>>();
            }
            else if (seleccion.HeaderFooter.IsHeader)
            {
                // These filters read seleccion lazily, so they see the selection as it is when the
                // sequence is enumerated.
                lista = lista.Where(f => f.CampoData.SeccionEnDoc.Tipo == TipoPosicion.Cabecera).Where(f => f.CampoData.SeccionEnDoc.IndexSeccion == seleccion.Sections.First.Index).Where(f => f.CampoData.SeccionEnDoc.IndexHeaderFooter == seleccion.HeaderFooter.Index);
            }
            else
            {
                lista = lista.Where(f => f.CampoData.SeccionEnDoc.Tipo == TipoPosicion.Pie).Where(f => f.CampoData.SeccionEnDoc.IndexSeccion == seleccion.Sections.First.Index).Where(f => f.CampoData.SeccionEnDoc.IndexHeaderFooter == seleccion.HeaderFooter.Index);
            }
            return lista;
        }




        /// <summary>
        /// Iterator that yields every merge field of the active document, section by section: body
        /// first, then each header, then each footer. Region parsing consumes this single stream,
        /// so this order decides how TableStart/TableEnd pairs match.
        /// </summary>
        public static IEnumerable<CampoMergeField> ListaFields()
        {


            foreach (Section seccion in AddinModule.CurrentInstance.WordApp.ActiveDocument.Sections)
            {
                foreach (var c in ListaFieldsBody(seccion.Index))
                {
                    yield return c;
                }

                foreach (var mergeFieldEnRegion in seccion.Headers.Cast<HeaderFooter>().
                SelectMany(encabezado => ListaFieldsHeader(seccion.Index, encabezado.Index)))
                {
                    yield return mergeFieldEnRegion;
                }


                foreach (var mergeFieldEnRegion in seccion.Footers.Cast<HeaderFooter>().
                      SelectMany(pie => ListaFieldsFooter(seccion.Index, pie.Index)))
                {
                    yield return mergeFieldEnRegion;
                }

            }
        }

        /// <summary>
        /// True only for elements that implement IFormulaValidable and have TieneError set; any
        /// other object, including null, gives false.
        /// </summary>
        public static bool IDItemTieneError(object elemento)
        {
            return (elemento is IFormulaValidable) && (elemento as IFormulaValidable).TieneError;

        }

        /// <summary>
        /// Links a library variable to the template unless a template variable with the same IDVar
        /// is already loaded, in which case nothing happens. After linking, the order is
        /// regenerated and ListaVariablesP is reloaded before the template panel is refreshed, so
        /// the panel shows the new list.
        /// </summary>
        public static void PlantillaAñadirVariableDesdeBiblioteca(MngVariable variable)
        {
            if (!ListaVariablesP.Exists(x => x.Variable.IDVar == variable.IDVar))
            {
                BBDD.EnlazarVariablesPlantilla(variable.IDVar);
                BBDD.RegenerarOrderFromVarsPlantilla();
                BBDD.CargarListaVariablesP();
                RefrescarPanel(TipoWordPanel.Plantilla);

            }


        }






        /// <summary>
        /// Saves a formula and returns the instance callers should keep. A formula with IDFormula
        /// below 1 is new and is saved alone; an existing one is saved with all its descendants,
        /// breadth-first. With verificar, the description is cleared, the template is verified and
        /// the formulas are reloaded, and the copy in ColeccionFormulasP with the same ID is
        /// returned, or null if none matches.
        /// </summary>
        public static MngFormulaPlantilla SyncFormula(MngFormulaPlantilla formula, Boolean verificar)
        {
            if (verificar)
            {
                formula.Descripcion = string.Empty;
            }

            bool esNueva = formula.IDFormula < 1;
            if (esNueva)
            {
                BBDD.AgregarFormula(formula);
            }
            else
            {
                // The queue visits the formula, then its children, then its grandchildren: a
                // formula with children A and B and grandchild A1 saves formula, A, B, A1 in that
                // order.
                Queue<MngFormulaPlantilla> cola = new Queue<MngFormulaPlantilla>();

                cola.Enqueue(formula);

                while (cola.Count > 0)
                {
                    var f = cola.Dequeue();
                    BBDD.AgregarFormula(f);
                    foreach (var h in f.ObtenHijos())
                    {
                        cola.Enqueue(h);
                    }
                }

            }
            if (verificar)
            {
                try
                {

                    BBDD.PlantillaVerificar();


                    BBDD.CargarListaFormulasP();
                    Global.RefrescarPanel(TipoWordPanel.Plantilla);
                    formula = ColeccionFormulasP.FirstOrDefault(f => f.IDFormula == formula.IDFormula);

                    return formula;
                }
                catch (Exception ex)
                {
                    // On a verification error a warning is shown and execution continues below,
                    // ending with the formula that was passed in.
                    MessageBox.Show(Global_Resources.Error + Environment.NewLine + ex.Message, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }

            // A new formula is added to the cache and to every enabled template panel only here; a
            // successful verification has already returned with the reloaded list.
            if (esNueva)
            {
                ColeccionFormulasP.Add(formula);

                for (int i = 0; i < TablaPaneles.Length; i++)
                {
                    WordPanelPlantilla wP = TablaPaneles[i] as WordPanelPlantilla;
                    if ((wP != null) && wP.Enabled)
                    {
                        wP.AñadirFormula(formula);
                    }
                }
            }




            return formula;

        }

        /// <summary>
        /// Calls Refrescar on each enabled pane whose type matches tipoPanel; panes of other types
        /// and null entries are skipped.
        /// </summary>
        public static void RefrescarPanel(TipoWordPanel tipoPanel)
        {

            for (int i = 0; i < TablaPaneles.Length; i++)
            {
                WordPanel wP = TablaPaneles[i];
                if ((wP != null) && wP.Enabled)
                {
                    if (wP is WordPanelPlantilla && tipoPanel == TipoWordPanel.Plantilla)
                    {
                        (wP as WordPanelPlantilla).Refrescar();

                    }

                    if (wP is WordPanelFormulas && tipoPanel == TipoWordPanel.Formulas)
                    {
                        (wP as WordPanelFormulas).Refrescar();
                    }

                    if (wP is WordPanelVariables && tipoPanel == TipoWordPanel.Variables)
                    {
                        (wP as WordPanelVariables).Refrescar();
                    }
                }
            }

        }


        /// <summary>
        /// Builds a new array on each read, with one slot per task-pane item in the manager's
        /// order. A slot is null where no WordPanel instance exists; with no items at all the
        /// property returns null.
        /// </summary>
        public static WordPanel[] TablaPaneles
        {
            get
            {
                var NumPaneles = PanelManager.Items.Count;
                WordPanel[] paneles = null;
                if (NumPaneles > 0)
                {
                    paneles = new WordPanel[NumPaneles];
                    for (int i = 0; i < NumPaneles; i++)
                    {
                        paneles[i] = PanelManager.Items[i].CurrentTaskPaneInstance as WordPanel;
                    }
                }
                return paneles;

            }


        }

        /// <summary>
        /// Opens the pane at the index given by tipo's numeric value. The first time the pane has
        /// no data, it gets an icon from the image-list key "Panel" + value + ".ico" (value 2 gives
        /// "Panel2.ico") and a title for its type, with the template title including
        /// PlantillaActiva.Codigo, and then loads its data.
        /// </summary>
        public static WordPanel ActivarPanel(TipoWordPanel tipo)
        {
            var panelItem = PanelManager.Items[(int)tipo];
            if (!panelItem.Enabled)
            {
                panelItem.Enabled = true;
                panelItem.ShowTaskPane();
            }

            var panelCargado = panelItem.CurrentTaskPaneInstance as WordPanel;
            if (!panelCargado.TieneDatos)
            {
                panelCargado.Icon = Icon.FromHandle(((Bitmap)PanelImageList.Images["Panel" + ((int)tipo).ToString() + ".ico"]).GetHicon());

                if (tipo == TipoWordPanel.Formulas)
                {
                    panelCargado.Text = Global_Resources.Fórmulas;

                }
                else if (tipo == TipoWordPanel.Variables)
                {
                    panelCargado.Text = Global_Resources.Variables;

                }
                else if (tipo == TipoWordPanel.Plantilla)
                {
                    panelCargado.Text = Global_Resources.Plantilla_ + PlantillaActiva.Codigo;

                }

                panelCargado.CargarDatos();
            }
            else
            {
                panelCargado = panelItem.CurrentTaskPaneInstance as WordPanel;
            }

            // A pane that exists but is disabled is enabled, shown and brought to the front.
            if (!panelCargado.Enabled)
            {
                panelCargado.Enabled = true;
                panelCargado.Show();
                panelCargado.Activate();
            }

            return panelCargado;
        }

        /// <summary>
        /// Loaded means the item is enabled, holds a WordPanel instance, and that panel reports
        /// that it has data.
        /// </summary>
        public static Boolean EstaPanelCargado(TipoWordPanel tipo)
        {
            ADXWordTaskPanesCollectionItem panelItem = PanelManager.Items[(int)tipo];
            if (!panelItem.Enabled)
            {
                return false;
            }
            var panelCargado = panelItem.CurrentTaskPaneInstance as WordPanel;
            if (panelCargado == null)
            {
                return false;
            }

            return panelCargado.TieneDatos;
        }


        /// <summary>
        /// Enabled only when both the collection item and its panel are enabled.
        /// </summary>
        public static Boolean EstaPanelHabilitado(TipoWordPanel tipo)
        {
            ADXWordTaskPanesCollectionItem panelItem = PanelManager.Items[(int)tipo];
            if (!panelItem.Enabled)
            {
                return false;
            }
            return (panelItem.CurrentTaskPaneInstance as WordPanel).Enabled;

        }
        /// <summary>
        /// Returns the pane for tipo as a WordPanel, or null when its instance is missing or is of
        /// another type.
        /// </summary>
        public static WordPanel GetPanel(TipoWordPanel tipo)
        {

            return PanelManager.Items[(int)tipo].CurrentTaskPaneInstance as WordPanel;

        }



    }





}
