/*
 * Wraps the SQL Server stored procedures and queries the add-in uses to read and change template
 * data, and each SqlConnection is created, opened and disposed inside a single method. The Cargar
 * methods clear and refill lists held on Global, and most of them read Global.PlantillaActiva, so
 * a template must be active before they run. CargarListaVariablesP also looks rows up in
 * Global.ListaVariables, so CargarListaVariables has to run first. Most write methods send the
 * active template's ID along with the changed values. Error handling differs by method: some let
 * exceptions escape, while others show a message box and then return an empty table, null, false
 * or nothing. PlantillaMarcarVarsNoUsadas brings these together: it compares the merge fields
 * found in the template's documents with the loaded variables and formulas, then stores the
 * resulting flags and annotations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Linq;
using Microsoft.Office.Interop.Word;
using System.Text;
using ZenraVik.Clases;
using ZenraVik.Properties;

namespace ZenraVik
{
    /// <summary>
    /// Holds only static members, and it must stay static and non-generic because Extraer at the
    /// end is declared as an extension method on DataRow.
    /// </summary>
    static class BBDD
    {
        /// <summary>
        /// Global.ConexionRota works as a latch. After one failed Open, every later call returns
        /// false at once without trying again, because nothing in this class clears the flag. A
        /// successful Open only proves the server can be reached, and the connection closes again
        /// when the using block ends.
        /// </summary>
        public static bool TestConexion()
        {
            if (Global.ConexionRota) return false;
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
                {
                    sqlConn.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                // Any exception from Open sets the latch, whatever its cause (bad server, login or
                // connection string), and the exception itself is discarded.
                Global.ConexionRota = true;
                return false;
            }
        }

        /// <summary>
        /// Reads one template row for a code and document language, and returns null when the
        /// procedure yields no row. Columns are read by position, so the result must hold the int
        /// ID, two smallints, the language text and the optional annotations, in that order. A type
        /// mismatch makes GetInt32 or GetInt16 throw, and nothing here catches it.
        /// </summary>
        public static Plantilla ObtenerPlantillaByCodigo(string CodPlantilla, short IDIdiomaDoc)
        {
            Plantilla plantilla = null;
            const string proc = "addin.ObtenerPlantilla2";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) {CommandType = CommandType.StoredProcedure};

                sqlComm.Parameters.Add(new SqlParameter("@CodPlantilla", SqlDbType.VarChar, 16)).Value = CodPlantilla;
                sqlComm.Parameters.Add(new SqlParameter("@IDIdiomaDoc", SqlDbType.SmallInt)).Value = IDIdiomaDoc;

                sqlConn.Open();
                var r = sqlComm.ExecuteReader();
                if (r.Read())
                {
                    plantilla = new Plantilla();
                    plantilla.ID = r.GetInt32(0);
                    // The code stored on the object is the argument passed in, not a value read
                    // from the result set.
                    plantilla.Codigo = CodPlantilla.ToString();
                    plantilla.IDIdiomaDoc = r.GetInt16(1);
                    plantilla.Entorno = r.GetInt16(2);
                    plantilla.txIdioma = r.GetString(3);
                    // A NULL annotation becomes an empty string, so callers of this method never
                    // see null in Anotaciones.
                    plantilla.Anotaciones = r.IsDBNull(4) ? string.Empty : r.GetString(4);
                }
                r.Close();
            }
            return plantilla;
        }

        /// <summary>
        /// Rebuilds Global.ListaVariables and Global.ListaCatsVariables for Global.PlantillaActiva.
        /// Both lists are cleared only after ExecuteReader succeeds. A failure in Open or in
        /// starting the query therefore keeps the previous contents, while a failure during the
        /// read loop leaves the lists partly filled. Rows are converted with direct casts, so a
        /// NULL or a differently typed value in a required column throws.
        /// </summary>
        public static void CargarListaVariables()
        {
            const string proc = "addin.ListadoVariables";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@Idioma", SqlDbType.SmallInt)).Value = Global.PlantillaActiva.IDIdiomaDoc;

                sqlConn.Open();
                var r = sqlComm.ExecuteReader();
                Global.ListaVariables.Clear();
                Global.ListaCatsVariables.Clear();
                while (r.Read())
                {
                    MngVariable mngVar = new MngVariable();
                    mngVar.IDVar = (string)r["IDVar"];
                    mngVar.IDEntorno = (short)r["IDEntorno"];
                    // A NULL category gives the variable no category at all, rather than a
                    // placeholder entry in the category list.
                    if (r["IDVarCategoria"] is DBNull)
                        mngVar.Categoria = null;
                    else
                    {
                        short idCat = (short)r["IDVarCategoria"];
                        // A category met in an earlier row is looked up in
                        // Global.ListaCatsVariables, so the rows of one category share one instance.
                        mngVar.Categoria = Global.ListaCatsVariables.Find(x => x.ID == idCat);
                        if (mngVar.Categoria == null)
                        {
                            mngVar.Categoria = new MngCatVariables()
                            {
                                ID = idCat,
                                Nombre = r["Categoria"] as string
                            };
                            Global.ListaCatsVariables.Add(mngVar.Categoria);
                        }
                    }
                    mngVar.Nombre = (string)r["VarNombre"];
                    // Maps the one-letter format code to the enum. A code not listed here matches
                    // no case, so Formato keeps the value a new MngVariable starts with.
                    switch ((string)r["Formato"])
                    {
                        case "C":
                            mngVar.Formato = FormatoVariable.Caracter;
                            break;
                        case "F":
                            mngVar.Formato = FormatoVariable.Fecha;
                            break;
                        case "N":
                            mngVar.Formato = FormatoVariable.Numero;
                            break;
                        case "L":
                            mngVar.Formato = FormatoVariable.Logico;
                            break;
                        case "M":
                            mngVar.Formato = FormatoVariable.Moneda;
                            break;
                        case "H":
                            mngVar.Formato = FormatoVariable.Hora;
                            break;
                        case "Q":
                            mngVar.Formato = FormatoVariable.Opciones;
                            break;
                    }
                    if (r["Observaciones"] is DBNull)
                        mngVar.Descripcion = null;
                    else
                        mngVar.Descripcion = r["Observaciones"] as string;
                    // Tamano and TieneError must be non-NULL, because casting DBNull to short or
                    // bool throws an InvalidCastException.
                    mngVar.Tamano = (short)r["Tamano"];
                    if (r["Formula"] is DBNull)
                        mngVar.Formula = null;
                    else
                        mngVar.Formula = (string)r["Formula"];
                    if (r["Titulo"] is DBNull)
                        mngVar.Titulo = null;
                    else
                        mngVar.Titulo = (string)r["Titulo"];
                    mngVar.TieneError = (bool)r["TieneError"];
                    // -1 marks a variable with no enumeration. The column must hold an int, since
                    // unboxing to int fails for any other numeric type.
                    mngVar.IDEnum = r["IDEnum"] is DBNull ? -1 : (int) r["IDEnum"];

                    Global.ListaVariables.Add(mngVar);
                }
                r.Close();
            }
        }

        public static DataTable DTListaIdiomas()
        {
            const string proc = "cgsIdiomas";
            var dt = new DataTable();
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int)).Value = null;
                try
                {
                    conn.Open();
                    new SqlDataAdapter(cmd).Fill(dt);
                    return dt;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return dt;
                }
            }
        }

        /// <summary>
        /// The member values are what reach addin.ListarImagenes, through the smallint cast below,
        /// so renumbering members changes the request sent to the server.
        /// </summary>
        internal enum TipoListaImagenes { Todos = 0, Sellos = 1, Categorias = 2 };

        /// <summary>
        /// Returns a table named Imagenes, with the thumbnail sizes passed through unchanged.
        /// Unlike most readers in this class it catches nothing, so connection and procedure errors
        /// reach the caller.
        /// </summary>
        public static DataTable DTListaImagenes(int miniaturaX, int miniaturaY, TipoListaImagenes tipo)
        {
            const string proc = "addin.ListarImagenes";
            var dt = new DataTable("Imagenes");
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn)
                                     {
                                         CommandType = CommandType.StoredProcedure
                                     };

                cmd.Parameters.Add(new SqlParameter("@thumbX", SqlDbType.Int)).Value = miniaturaX;
                cmd.Parameters.Add(new SqlParameter("@thumbY", SqlDbType.Int)).Value = miniaturaY;
                cmd.Parameters.Add(new SqlParameter("@tipo", SqlDbType.SmallInt)).Value = (short) tipo;

                conn.Open();
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// Devuelve array de idiomas de una plantilla
        /// </summary>
        /// <param name="idIdiomaDoc"></param>
        /// <returns></returns>
        public static System.Globalization.CultureInfo[] CargarIdiomasPlantilla(short idIdiomaDoc)
        {
            // Builds one CultureInfo per row from its LCID, in result order, and no rows give an
            // empty array. The CultureInfo constructor throws for an LCID the machine does not
            // know. Each row's AbreviaturaISO is also cast to string, which throws on NULL.
            var lista = new List<System.Globalization.CultureInfo>();

            const string proc = "addin.ListarIdiomasDoc";
            using (var sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) {CommandType = CommandType.StoredProcedure};

                sqlComm.Parameters.Add(new SqlParameter("@IDIdiomaDoc", SqlDbType.SmallInt)).Value = idIdiomaDoc;

                sqlConn.Open();
                var r = sqlComm.ExecuteReader();
                while (r.Read())
                {
                    short lcid = (short)r["LCID"];
                    string isoAbrev = (string)r["AbreviaturaISO"];

                    lista.Add(new System.Globalization.CultureInfo(lcid));
                }
                r.Close();
            }

            return lista.ToArray();
        }

        /// <summary>
        /// Rebuilds Global.ListaCatsPlantillas for the active template. The list is cleared before
        /// ExecuteReader runs, so a failed query leaves it empty. Every entry takes its template ID
        /// from Global.PlantillaActiva, not from the row.
        /// </summary>
        public static void CargarListaCatsPlantilla()
        {
            const string proc = "addin.ListadoCatsPlantilla";
            using (var sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;

                sqlConn.Open();
                Global.ListaCatsPlantillas.Clear();
                var r = sqlComm.ExecuteReader();
                while (r.Read())
                {
                    MngCatPlantillas mngCatP = new MngCatPlantillas();
                    mngCatP.IDPlantilla = Global.PlantillaActiva.ID;
                    mngCatP.IDCat = (short)r["IDCategoria"];
                    mngCatP.Descripcion = r["Descripcion"] is DBNull ? "" : (string)r["Descripcion"];
                    mngCatP.Nombre = (string)r["Nombre"];
                    // A missing icon or theme is stored as -1 and a missing description as an
                    // empty string, so consumers test for these values, never for null.
                    if(r["IDIcono"] is DBNull)
                        mngCatP.IDIcono=-1;
                    else
                        mngCatP.IDIcono = (short)r["IDIcono"];
                    if (r["IDTema"] is DBNull)
                        mngCatP.IDTema = -1;
                    else
                        mngCatP.IDTema = (short)r["IDTema"];

                    Global.ListaCatsPlantillas.Add(mngCatP);
                }
                r.Close();
            }
        }

        /// <summary>
        /// Builds Global.ListaVariablesP, the variables linked to the active template. Each row's
        /// Variable is found in Global.ListaVariables, so when CargarListaVariables has not run, or
        /// the ID is absent, Variable stays null. Categories come from Global.ListaCatsPlantillas,
        /// which this method reloads itself, so an unknown category ID also gives null.
        /// </summary>
        public static void CargarListaVariablesP()
        {
            const string proc = "addin.ListadoVariablePlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;

                sqlConn.Open();
                var r = sqlComm.ExecuteReader();
                Global.ListaVariablesP.Clear();
                // The active Word document's field names are collected once, before the loop, so
                // every row is checked against the same snapshot.
                var nombresCamposDoc = Global.DocObtenColeccionMergeFieldRegion().ListaTodos.Select(c => c.NombreCompleto).ToList();

                // This runs a second query on its own connection while this method's reader is
                // still open. That works because each method creates its own SqlConnection.
                CargarListaCatsPlantilla();
                while (r.Read())
                {
                    string IDVar = (string)r["IDVar"];
                    short IDCategoria = (short) r["IDCatVar"];

                    MngVariablePlantilla mngVarP = new MngVariablePlantilla();
                    mngVarP.IDPlantilla = Global.PlantillaActiva.ID;
                    mngVarP.Variable = Global.ListaVariables.Find(x => x.IDVar == IDVar);
                    mngVarP.Categoria=Global.ListaCatsPlantillas.Find(x => x.IDCat == IDCategoria);
                    mngVarP.EsObligatorio = (bool)r["EsObligatorio"];
                    mngVarP.NoUsada = (bool) r["NoUsada"];
                    // A variable counts as unused in the current document when it is already
                    // flagged unused for the template, or when its Nombre is not among the
                    // document's fields. The comparison ignores case, so a field named CLIENTE
                    // matches a variable named Cliente.
                    mngVarP.NoUsadaDocActual = mngVarP.NoUsada || !nombresCamposDoc.Contains(mngVarP.Nombre, StringComparer.InvariantCultureIgnoreCase);
                    mngVarP.Observaciones = r["Observaciones"] as string;
                    mngVarP.ValorDefecto = r["ValorDefecto"] as string;
                    mngVarP.Orden = (short) r["Orden"];

                    Global.ListaVariablesP.Add(mngVarP);
                }
                r.Close();
            }
        }

        /// <summary>
        /// Removes, in place, every column whose name is not among the given ones, and returns the
        /// same table instance, not a copy. Matching uses the default string comparison, so it is
        /// exact and case-sensitive. Names that do not exist are ignored, and passing no names
        /// removes every column.
        /// </summary>
        public static DataTable HelperFiltrarColumna(DataTable dt, params string[] columnas)
        {
            for (var i = 0; i < dt.Columns.Count; i++)
            {
                if (!columnas.Contains(dt.Columns[i].ColumnName))
                {
                    dt.Columns.RemoveAt(i);
                    // Removing a column shifts the later ones down one index, so i steps back to
                    // revisit that slot. Example: with columns A, B and C, keeping only C, A goes
                    // at i=0 and i becomes -1 then 0. B goes next and i returns to 0, where C is
                    // kept.
                    i--;
                }
            }
            return dt;
        }

        /// <summary>
        /// Reloads Global.ListaFormulasB, the formula library, which is not tied to a template and
        /// so sends no parameter.
        /// </summary>
        public static void CargarListaFormulasB()
        {
            // Any error, including a failed connection, is shown to the user. The list is left
            // empty or partly filled.
            try
            {
                const string proc = "addin.ListadoBibliotecaFormulas";
                using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
                {
                    var sqlComm = new SqlCommand(proc, sqlConn)
                                                     {
                                                         CommandType = CommandType.StoredProcedure
                                                     };

                    sqlConn.Open();
                    var r = sqlComm.ExecuteReader();
                    // The clear happens only after ExecuteReader succeeds, so a failure in Open or
                    // in starting the query keeps the entries from the previous load.
                    Global.ListaFormulasB.Clear();
                    while (r.Read())
                    {
                        MngFormulaBiblioteca mngForm = new MngFormulaBiblioteca();

                        mngForm.IDEntorno = (short) r["IDEntorno"];
                        mngForm.Nombre = r["NombrePropuesto"] as string;
                        // Descripcion is assigned only for a non-NULL value, so a NULL leaves the
                        // object's initial value. The other columns read with 'as string' turn
                        // NULL into null.
                        if (!(r["Descripcion"] is DBNull))
                            mngForm.Descripcion = r["Descripcion"] as string;
                        mngForm.Titulo = r["Titulo"] as string;
                        mngForm.IDFormula = (int) r["IDFormula"];
                        // Tipo is used directly as an index into Global.StrTipoFormula, so a value
                        // outside that array's range throws, and that is shown by the catch below.
                        mngForm.Formato = Global.StrTipoFormula[(short) r["Tipo"]];
                        mngForm.Formula = r["Formula"] as string;

                        Global.ListaFormulasB.Add(mngForm);
                    }
                    r.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reloads Global.ColeccionFormulasP for the active template. All rows are first copied
        /// into a DataTable, and each DataRow then becomes a MngFormulaPlantilla. They are added in
        /// ascending IDFormula order, whatever order the procedure returns. The collection is
        /// cleared only after the fill and the document scan succeed, so a failure before that
        /// keeps the old entries. Every error is shown in a message box and swallowed.
        /// </summary>
        public static void CargarListaFormulasP()
        {
            try
            {
                const string proc = "addin.ListadoFormulasPlantilla";
                using (var sqlConn = new SqlConnection(Global.ConexionSQL))
                {
                    var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                    sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int, 0)).Value = Global.PlantillaActiva.ID;
                    sqlConn.Open();
                    var dt = new DataTable("ListaFormulasP");
                    new SqlDataAdapter(sqlComm).Fill(dt);
                    var nombresCamposDoc = Global.DocObtenColeccionMergeFieldRegion().ListaTodos.Select(c => c.NombreCompleto).ToList();

                    Global.ColeccionFormulasP.Clear();
                    foreach (var mngFormula in dt.Rows.Cast<DataRow>().Select(r => new MngFormulaPlantilla(r)).OrderBy(d => d.IDFormula))
                            Global.ColeccionFormulasP.Add(mngFormula);

                    // The active-document flag is computed in a second pass, once every formula is
                    // in the collection. A formula counts as unused there when it is flagged
                    // unused for the template, or when its computed absolute region name is
                    // missing from the document's field names, ignoring case.
                    foreach (MngFormulaPlantilla mngFormula in Global.ColeccionFormulasP)
                        mngFormula.NoUsadaDocActual = mngFormula.NoUsada || !nombresCamposDoc.Contains(mngFormula.CalcularNombreRegionAbsolutaActual(), StringComparer.InvariantCultureIgnoreCase);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enlaza una variable con una plantilla (usada para añadir nueva variable a una plantilla)
        /// </summary>
        /// <param name="ID"></param>
        public static void EnlazarVariablesPlantilla(string ID)
        {
            // Sends the variable ID as char(4) together with the active template's ID. No
            // exception is caught, and none of the Global lists is updated by this call.
            const string proc = "addin.EnlazarVariablesPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDVar", SqlDbType.Char, 4)).Value = ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates a variable category for the active template and returns the ID the procedure
        /// writes to the output parameter. It returns -1 when the procedure leaves that parameter
        /// NULL. The output is read after ExecuteNonQuery, and a non-NULL value must be a smallint
        /// for the cast to succeed.
        /// </summary>
        public static short CrearCatVarPlantilla(string nombre)
        {
            const string proc = "dbo.CrearCatVarPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };
                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@Categoria", SqlDbType.NVarChar, 128)).Value = nombre;
                SqlParameter IDCatVar = sqlComm.Parameters.Add(new SqlParameter("@IDCatVar", SqlDbType.SmallInt));
                IDCatVar.Direction = ParameterDirection.Output;

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
                if (IDCatVar.Value is DBNull) return -1;
                return (short)IDCatVar.Value;
            }
        }

        public static void EliminarCatPlantilla(short IDCatVar)
        {
            // Deletes one category of the active template by ID. Errors propagate, and
            // Global.ListaCatsPlantillas is left as it is.
            const string proc = "addin.EliminarCatPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDCatVar", SqlDbType.SmallInt)).Value = IDCatVar;

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Elimina un variable de una plantilla, pero no la borra de la base de datos
        /// </summary>
        /// <param name="ID">Etiqueta identificadora de la variable</param>
        public static void QuitarVariablesPlantilla(string ID)
        {
            // Unlinks the variable using the same char(4) ID that EnlazarVariablesPlantilla sends,
            // for the active template only. Errors propagate, and the Global lists are not
            // touched.
            const string proc = "addin.QuitarVariablesPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDVar", SqlDbType.Char, 4)).Value = ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
            }
        }

        public static void AgregarFormula(MngFormulaPlantilla Item)
        {
            const string proc = "addin.AgregarFormulaPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Item.IDPlantilla;
                var pIDFormula = sqlComm.Parameters.Add(new SqlParameter("@IDFormula", SqlDbType.SmallInt));
                pIDFormula.Value = Item.IDFormula;
                pIDFormula.Direction = ParameterDirection.InputOutput;
                sqlComm.Parameters.Add(new SqlParameter("@NombreFormula", SqlDbType.NVarChar, 50)).Value = Item.NombreVariable;
                sqlComm.Parameters.Add(new SqlParameter("@Formula", SqlDbType.NVarChar, 2048)).Value = Item.Formula;
                sqlComm.Parameters.Add(new SqlParameter("@Region", SqlDbType.NVarChar, 50)).Value = Item.RegionParcialDefinida;
                sqlComm.Parameters.Add(new SqlParameter("@Observaciones", SqlDbType.NVarChar, 4000)).Value = Item.Descripcion;

                try
                {
                    sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                    // A NULL output value fails this cast, and it lands in the catch below like
                    // any database error.
                    Item.IDFormula = (short) pIDFormula.Value;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Returns the first row for one enumeration item. It returns null both when there is no
        /// row and after an error has been shown. A negative Idioma means no language is given, and
        /// the parameter value is then left null.
        /// </summary>
        public static DataRow DRObtenEnumItem(int IDEnum, short IDItem, short Idioma)
        {
            var dt = new DataTable("Enumerados");
            const string proc = "dbo.cgsEnumItem";
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@IDEnum", SqlDbType.Int)).Value = IDEnum;
                cmd.Parameters.Add(new SqlParameter("@IDItem", SqlDbType.SmallInt)).Value = IDItem;
                var pIdioma = cmd.Parameters.Add(new SqlParameter("@Idioma", SqlDbType.SmallInt));
                if (Idioma < 0)
                    pIdioma.Value = null;
                else
                    pIdioma.Value = Idioma;

                try
                {
                    conn.Open();
                    new SqlDataAdapter(cmd).Fill(dt);
                    if (dt.Rows.Count > 0)
                        return dt.Rows[0];
                    else
                        return null;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return null;
        }

        /// <summary>
        /// Lista todos los items de un enumerado, incluso los no activos
        /// </summary>
        /// <param name="IDEnum"></param>
        /// <param name="Idioma"></param>
        /// <returns></returns>
        public static DataTable DTListaEnumItems(int IDEnum, short Idioma)
        {
            // Uses the same negative-language rule as DRObtenEnumItem. On failure it returns null
            // after the message, whereas DTListaIdiomas returns an empty table, so callers must
            // check for null.
            var dt = new DataTable("Enumerados");
            const string proc = "dbo.cgsEnumItemsTodos";
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@IDEnum", SqlDbType.Int)).Value = IDEnum;
                var pIdioma = cmd.Parameters.Add(new SqlParameter("@Idioma", SqlDbType.SmallInt));
                if (Idioma < 0)
                    pIdioma.Value = null;
                else
                    pIdioma.Value = Idioma;

                try
                {
                    conn.Open();
                    new SqlDataAdapter(cmd).Fill(dt);
                    return dt;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return null;
        }

        public static System.Data.DataTable DTListaEnums()
        {
            // Passing a null code asks for every enumeration, as the summary of the overload below
            // describes.
            return DTListaEnums(null);
        }

        /// <summary>
        /// Lista enumerados activos, con idioma=0.
        /// </summary>
        /// <param name="CodEnum">Opcional: un enumerado concreto. Omitir o parámetro null para devolver todos.</param>
        /// <returns></returns>
        public static DataTable DTListaEnums(string CodEnum)
        {
            // The language is always sent as 0 here. The code, null included, goes straight to
            // @CodEnum as varchar(32), and errors are shown and give null.
            var dt = new DataTable("Enumerados");
            const string proc = "dbo.cgsEnums";
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@CodEnum", SqlDbType.VarChar, 32)).Value = CodEnum;
                cmd.Parameters.Add(new SqlParameter("@Idioma", SqlDbType.SmallInt)).Value = 0;
                try
                {
                    conn.Open();
                    new SqlDataAdapter(cmd).Fill(dt);
                    return dt;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return null;
        }

        public static DataTable DTListaEnumItemsIdiomas(int IDEnum, short IDItem)
        {
            // Returns the per-language rows of one enumeration item. On error the message is shown
            // and the empty table is returned, not null.
            const string proc = "dbo.cgsEnumItemIdiomas";
            var dt = new DataTable();
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@IDEnum", SqlDbType.Int)).Value = IDEnum;
                cmd.Parameters.Add(new SqlParameter("@IDItem", SqlDbType.SmallInt)).Value = IDItem;
                try
                {
                    conn.Open();
                    new SqlDataAdapter(cmd).Fill(dt);
                    return dt;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Ejecuta una fórmula y devuelve el valor de la primera columna y primera fila del resultado
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        public static object EjecutarFormulaObj(string formula)
        {
            // A first cell holding SQL NULL comes back as DBNull.Value, not null. Null here
            // therefore means an error or no rows. For example, a formula that returns one row
            // with NULL in its first column yields DBNull.Value.
            var dtFormula = EjecutarFormula(formula);
            if (dtFormula != null && dtFormula.Rows.Count > 0)
                return dtFormula.Rows[0][0];
            return null;
        }

        /// <summary>
        /// Devuelve el resultado de ejecutar una fórmula (nula en caso de error).
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        public static DataTable EjecutarFormula(string formula)
        {
            // The formula text is the only input to dbo.DocTablaListado, sent as nvarchar(4000).
            // On failure the error is shown and null is returned, which EjecutarFormulaObj treats
            // the same as an empty result.
            var dt = new DataTable("Formula");
            const string proc = "dbo.DocTablaListado";            
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Formula", SqlDbType.NVarChar,4000)).Value = formula;

                try
                {
                    conn.Open();
                    new SqlDataAdapter(cmd).Fill(dt);                    
                    return dt;                    
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }
        }

        public static void EliminarFormula(short IDFormula)
        {
            // Deletes within the active template, using its ID from Global.PlantillaActiva.
            EliminarFormula(Global.PlantillaActiva.ID, IDFormula);
        }

        public static void EliminarFormula(int plantilla, short IDFormula)
        {
            // Deletes a formula from any template by ID. Errors are shown, not thrown, and
            // Global.ColeccionFormulasP is not changed here.
            const string proc = "addin.EliminarFormulaPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) 
                                  {
                                      CommandType = CommandType.StoredProcedure
                                  };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = plantilla;
                sqlComm.Parameters.Add(new SqlParameter("@IDFormula", SqlDbType.SmallInt)).Value = IDFormula;

                try
                {
                    sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        public static void PlantillaVerificar()
        {
            // The usage check runs before the server-side formula validation.
            // PlantillaMarcarVarsNoUsadas throws when another document of the template is in use,
            // and since nothing catches that here, the validation is then skipped.
            PlantillaMarcarVarsNoUsadas();
            PlantillaValidadFormulas();
        }

        public static void PlantillaValidadFormulas()
        {
            // Valida las fórmulas de la plantilla
            const string proc = "dbo.ValidarFormulasPlantilla";
            // Nothing is returned or reloaded after validation, and any error reaches the caller.
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, conn)
                                   {
                                       CommandType = CommandType.StoredProcedure
                                   };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                conn.Open();
                sqlComm.ExecuteNonQuery();
            }
        }

        public static int SetDocPlantillaAnotaciones(short idIdiomaDoc, string anotaciones)
        {
            // Null or empty text is sent as SQL NULL. Longer text is cut to its first 500
            // characters, so a 620-character text is stored as 500. The return value is the
            // affected row count from ExecuteNonQuery, and AddWithValue sends a string as
            // nvarchar.
            object value = System.DBNull.Value;
            if (!String.IsNullOrEmpty(anotaciones))
            {
                if (anotaciones.Length > 500)
                    value = anotaciones.Substring(0, 500);
                else
                    value = anotaciones;
            }

            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand("dbo.ActualizarAnotacionesDocPlantilla", sqlConn) { CommandType = CommandType.StoredProcedure };
                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDIdiomaDoc", SqlDbType.SmallInt)).Value = idIdiomaDoc;
                sqlComm.Parameters.AddWithValue("@Anotaciones", value);

                sqlConn.Open();
                return sqlComm.ExecuteNonQuery();
            }
        }

        public static int SetPlantillaAnotaciones(string anotaciones)
        {
            // Works like SetDocPlantillaAnotaciones, but for the template as a whole and with a
            // 510-character cut: 600 characters are sent as their first 510, and null or empty
            // becomes SQL NULL.
            object value = System.DBNull.Value;
            if (!String.IsNullOrEmpty(anotaciones))
            {
                if (anotaciones.Length > 510)
                    value = anotaciones.Substring(0, 510);
                else
                    value = anotaciones;
            }

            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand("dbo.ActualizarAnotacionesPlantilla", sqlConn) { CommandType = CommandType.StoredProcedure };
                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.AddWithValue("@Anotaciones", value);

                sqlConn.Open();
                return sqlComm.ExecuteNonQuery();
            }
        }

        public static void SetNoUsadaVariablePlantilla(string IDVar, bool NoUsada)
        {
            // Writes only the database flag. The in-memory MngVariablePlantilla is kept in step by
            // the caller, as PlantillaMarcarVarsNoUsadas does. Errors propagate.
            const string proc = "addin.SetNoUsadaVariablePlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDVar", SqlDbType.Char, 4)).Value = IDVar;
                sqlComm.Parameters.Add(new SqlParameter("@NoUsada", SqlDbType.Bit)).Value = NoUsada;

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
            }
        }

        public static void SetNoUsadaFormulaPlantilla(short IDFormula, bool NoUsada)
        {
            // Same as the variable version, but keyed by formula ID within the active template.
            // Errors propagate to the caller.
            const string proc = "addin.SetNoUsadaFormulaPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDFormula", SqlDbType.SmallInt)).Value = IDFormula;
                sqlComm.Parameters.Add(new SqlParameter("@NoUsada", SqlDbType.Bit)).Value = NoUsada;

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
            }
        }

        public static bool EstaFicheroBloqueado(string ruta)
        {
            // @enUso starts as NULL and is read after ExecuteNonQuery, so the procedure has to set
            // it. A NULL left in it makes the bool cast throw. No exception is caught.
            const string proc = "dbo.FichBloqueado";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@rutaFichero", SqlDbType.NVarChar, 4000) { Value = ruta });
                sqlComm.Parameters.Add(new SqlParameter("@enUso", SqlDbType.Bit) { Value = System.DBNull.Value, Direction = ParameterDirection.InputOutput });

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
                return (bool)sqlComm.Parameters["@enUso"].Value;
            }
        }

        /// <summary>
        /// Lista los campos usados en el documento.
        /// Devuelve FALSE si el documento está en uso.
        /// </summary>
        /// <param name="listaOut"></param>
        /// <returns></returns>
        public static bool TryListarNombreCamposEnPlantilla(short IDIdiomaDoc, out string[] listaOut)
        {
            // Fills listaOut with the stored field names for one document language of the active
            // template, whether or not that document is in use. The return value is true only when
            // @enUso comes back false.
            const string proc = "addin.ListadoVariablesUsadas";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int) { Value = Global.PlantillaActiva.ID });
                sqlComm.Parameters.Add(new SqlParameter("@IDIdiomaDoc", SqlDbType.SmallInt) { Value = IDIdiomaDoc });
                sqlComm.Parameters.Add(new SqlParameter("@enUso", SqlDbType.Bit) { Value = System.DBNull.Value, Direction = ParameterDirection.InputOutput });

                sqlConn.Open();
                var r = sqlComm.ExecuteReader();
                var ListaV = new List<string>();
                while (r.Read())
                {
                    ListaV.Add(r.GetString(0));
                }
                // The reader has to be closed before the output parameter is read, because
                // SqlClient only fills output parameters once the result set is closed. Reading
                // @enUso earlier would still see its initial NULL.
                r.Close();
                listaOut = ListaV.ToArray();
                return !(bool)sqlComm.Parameters["@enUso"].Value;
            }
        }
        /// <summary>
        /// Lista de documentos de la collección.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<DocPlantilla> ListarDocsPlantilla()
        {
            // The table is filled completely before returning, and a query error gives an empty
            // sequence after the message.
            const string proc = "addin.ListarDocsPlantilla";            
            var dt = new DataTable();
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int) {Value = Global.PlantillaActiva.ID});
  
                try
                {
                    conn.Open();
                    new SqlDataAdapter(cmd).Fill(dt);
                    // The Select is lazy, so DocPlantilla objects are built each time the result
                    // is enumerated, after the connection has closed. Global.PlantillaActiva.ID is
                    // read at that moment. An exception from the DocPlantilla constructor
                    // therefore surfaces in the caller's loop, outside this catch.
                    return dt.Rows.Cast<DataRow>().Select(rw => new DocPlantilla(Global.PlantillaActiva.ID, rw));
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return Enumerable.Empty<DocPlantilla>();
        }

        /// <summary>
        /// Marca aquellas variables de la plantilla que no se utiliza en ningún documento. También se recoge el error del documento en edición.
        /// </summary>
        public static void PlantillaMarcarVarsNoUsadas()
        {
            // Works in three stages. It first collects the fields of the active document and of
            // every other language document of the template, writing each document's incidents to
            // its annotations. It then writes the combined incidents to the template's
            // annotations. Finally it recomputes the unused flags of Global.ListaVariablesP and
            // Global.ColeccionFormulasP, and writes to the database only the flags that changed.
            // Both lists must already be loaded.
            var strSB = new StringBuilder();
            var todosCampos = new List<ICampoLogico>();

            ColeccionMergeFieldRegion<CampoMergeField> coleccionDocActivo = Global.DocObtenColeccionMergeFieldRegion();
            // obtenemos los campos usados del documento activo y anotamos sus incidencias
            if (coleccionDocActivo.HayIncidencias)
            {
                // Annotations are rewritten on every run: with the new text when there are
                // incidents, with NULL when there are none, so incidents from an earlier run are
                // cleared.
                SetDocPlantillaAnotaciones(Global.PlantillaActiva.IDIdiomaDoc, coleccionDocActivo.TextoIncidencia);
                // Each line looks like "[Contrato_eu.docx] incidence text". The brackets hold only
                // the file name from the path, and the line goes into the template's combined
                // annotations.
                strSB.AppendLine(string.Format("[{0}] {1}", Path.GetFileName(Global.RutaDocumentoActivo),
                                               coleccionDocActivo.TextoIncidencia));
            }
            else
                SetDocPlantillaAnotaciones(Global.PlantillaActiva.IDIdiomaDoc, null);

            // Only the ListaCamposOK list of each collection feeds the usage checks below.
            todosCampos.AddRange(coleccionDocActivo.ListaCamposOK);

            // comprobamos en los documentos restantes
            var docsPlantilla = ListarDocsPlantilla().Where(d => d.IDIdiomaDoc != Global.PlantillaActiva.IDIdiomaDoc);
            foreach (DocPlantilla docPlantilla in docsPlantilla)
            {
                string[] camposUsados;
                // A document in use stops the whole run with an exception. Annotations already
                // written for earlier documents stay written, and no variable or formula flag is
                // updated.
                if (!TryListarNombreCamposEnPlantilla(docPlantilla.IDIdiomaDoc, out camposUsados))
                    throw new Exception(
                        BBDD_Resources.No_se_pueden_verificar_las_variables_usadasnDebe_cerrar_los_siguiente_fichero_para_proceder + " " + docPlantilla.Ruta);

                // The stored names are parsed into a field collection, so the same incident text
                // and field list are available as for the active document.
                ColeccionMergeFieldRegion<SimpleCampoMergeField> coleccionDocumento =
                    Global.GenerarColeccionMergeFieldRegion(camposUsados);

                if (coleccionDocumento.HayIncidencias)
                {
                    SetDocPlantillaAnotaciones(docPlantilla.IDIdiomaDoc, coleccionDocumento.TextoIncidencia);
                    strSB.AppendLine(string.Format("[{0}] {1}", Path.GetFileName(docPlantilla.Ruta),
                                                   coleccionDocumento.TextoIncidencia));
                }
                else
                    SetDocPlantillaAnotaciones(docPlantilla.IDIdiomaDoc, null);
                todosCampos.AddRange(coleccionDocumento.ListaCamposOK);
            }

            // No incidents sends an empty string, which SetPlantillaAnotaciones turns into SQL
            // NULL just as it would a null.
            if (strSB.Length > 0)
                SetPlantillaAnotaciones(strSB.ToString());
            else
                SetPlantillaAnotaciones(string.Empty);

            // Variables count as used only through fields whose region has Nivel 0. This query is
            // lazy and is evaluated again for each variable in the loop.
            var nombresCamposDoc = todosCampos.Where(c => c.PerteneceRegion.Nivel == 0).Select(c => c.NombreCompleto).Distinct();

            foreach (MngVariablePlantilla mngVarP in Global.ListaVariablesP)
            {
                // Example: a variable whose NombreCompleto is Fecha is used if any level-0 field
                // is named FECHA, because case is ignored. The update below runs only when the
                // computed flag differs from the current one, so a run with no changes sends no
                // writes.
                bool paraMarcarNoUsada = !nombresCamposDoc.Any(n => n.Equals(mngVarP.NombreCompleto, StringComparison.InvariantCultureIgnoreCase));
                if (paraMarcarNoUsada != mngVarP.NoUsada)
                {
                    mngVarP.NoUsada = paraMarcarNoUsada;
                    SetNoUsadaVariablePlantilla(mngVarP.Variable.IDVar, mngVarP.NoUsada);
                }

                // además la marcamos como no usada si no lo está en el documento activo
                if (!paraMarcarNoUsada)
                    mngVarP.NoUsadaDocActual = !coleccionDocActivo.ListaCamposOK.Any(c => String.Equals(c.NombreCompleto, mngVarP.Variable.Nombre, StringComparison.InvariantCultureIgnoreCase));
            }

            // Formulas, unlike variables, are matched against fields at any region level, using
            // the region-qualified name each formula computes.
            var regMarcarFormulas = todosCampos.Select(n => n.NombreCompleto).Distinct();
            foreach (var mngFormula in Global.ColeccionFormulasP)
            {
                // marcamos como no usada
                bool paraMarcarNoUsada = !regMarcarFormulas.Any(n => n.Equals(mngFormula.CalcularNombreRegionAbsolutaActual(), StringComparison.InvariantCultureIgnoreCase));
                if (paraMarcarNoUsada != mngFormula.NoUsada)
                {
                    mngFormula.NoUsada = paraMarcarNoUsada;
                    SetNoUsadaFormulaPlantilla(mngFormula.IDFormula, paraMarcarNoUsada);
                }

                // además la marcamos como no usada si no lo está en el documento activo
                if (!paraMarcarNoUsada)
                    mngFormula.NoUsadaDocActual = !coleccionDocActivo.ListaCamposOK.Any(c => String.Equals(mngFormula.Nombre, c.NombreCompleto, StringComparison.InvariantCultureIgnoreCase));
            }
        }

        /// <summary>
        /// Reserva un rango de ID's de fórmula en la plantilla.
        /// </summary>
        /// <param name="IDFormulaIni"></param>
        /// <param name="IDFormulaFin"></param>
        /// <returns></returns>
        public static bool ReservarIDFormulas(short IDFormulaIni, short IDFormulaFin)
        {
            // Sends both bounds and the active template's ID. It returns true on success and false
            // after the error has been shown, and Global.ColeccionFormulasP is not touched.
            const string proc = "addin.ReservarIDFormula";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDFormulaIni", SqlDbType.SmallInt)).Value = IDFormulaIni;
                sqlComm.Parameters.Add(new SqlParameter("@IDFormulaFin", SqlDbType.SmallInt)).Value = IDFormulaFin;
                try
                {
                    sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
        }

        public static bool MoverFormulaPlantilla(short IDFormulaOrig, short IDFormulaDest)
        {
            // Changes a formula's ID within the active template on the server.
            // Global.ColeccionFormulasP keeps the old IDs until it is loaded again. It returns
            // false after showing any error.
            const string proc = "addin.MoverFormula";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDFormulaOrig", SqlDbType.SmallInt)).Value = IDFormulaOrig;
                sqlComm.Parameters.Add(new SqlParameter("@IDFormulaDest", SqlDbType.SmallInt)).Value = IDFormulaDest;
                try
                {
                    sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
        }

        public static bool MoverVariablePlantilla(string IDVar, short? Orden, short? IDCatVar)
        {
            // Either target may be null; the nullable value is assigned to the parameter as it is.
            // It returns false after showing any error, and Global.ListaVariablesP is not updated
            // here.
            const string proc = "addin.MoverVarPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDVar", SqlDbType.Char, 4)).Value = IDVar;
                sqlComm.Parameters.Add(new SqlParameter("@OrdenDst", SqlDbType.SmallInt)).Value = Orden;
                sqlComm.Parameters.Add(new SqlParameter("@IDCatDst", SqlDbType.SmallInt)).Value = IDCatVar;
                try
                {
                    sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Mueve una categoría de variables de la plantilla a otra posición.
        /// </summary>
        /// <param name="IDCatVarOri">Categoria origen que se quiere mover.</param>
        /// <param name="IDCatVarDst">Categoria destino.</param>
        /// <returns></returns>
        public static bool MoverCatPlantilla(short IDCatVarOri, short IDCatVarDst)
        {
            // Uses the same error convention as the other move methods: a message box and false on
            // failure, true otherwise.
            const string proc = "addin.MoverCatPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };

                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;
                sqlComm.Parameters.Add(new SqlParameter("@IDCatOri", SqlDbType.SmallInt)).Value = IDCatVarOri;
                sqlComm.Parameters.Add(new SqlParameter("@IDCatDst", SqlDbType.SmallInt)).Value = IDCatVarDst;
                try
                {
                    sqlConn.Open();
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, BBDD_Resources.Se_ha_producido_un_error_al_ejecutar_la_consulta,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Recalcular todos los ID's de las posiciones de las fórmulas
        /// </summary>
        public static void RegenerarIDFormulaFromFormula()
        {
            // Unlike the move methods, this catches nothing, so errors reach the caller. The
            // loaded formula collection is not refreshed.
            const string proc = "addin.RegenerarIDFormulaFromFormula";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };
                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Recalcular el orden de las variables de la plantilla
        /// </summary>
        public static void RegenerarOrderFromVarsPlantilla()
        {
            // Runs for the active template and returns nothing. Errors propagate, and
            // Global.ListaVariablesP is not updated here.
            const string proc = "addin.RegenerarOrderFromVarsPlantilla";
            using (SqlConnection sqlConn = new SqlConnection(Global.ConexionSQL))
            {
                var sqlComm = new SqlCommand(proc, sqlConn) { CommandType = CommandType.StoredProcedure };
                sqlComm.Parameters.Add(new SqlParameter("@IDPlantilla", SqlDbType.Int)).Value = Global.PlantillaActiva.ID;

                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Comprueba si un stored procedure existe o no
        /// </summary>
        /// <param name="nombreSP">Nombre completo del stored procedure: esquema.nombre</param>
        /// <returns></returns>
        public static bool ExisteStoreProc(string nombreSP)
        {
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                // OBJECT_ID with type 'P' returns the object's int ID when a stored procedure of
                // that name exists, and NULL otherwise, which ExecuteScalar hands back as
                // DBNull.Value. Bracketed names such as the one ListarIdiomasDocDisponibles passes
                // are accepted. Each call opens its own connection, and a connection error throws.
                var cmd = new SqlCommand("SELECT OBJECT_ID(@NombreSP,'P')", conn) {CommandType = CommandType.Text};
                cmd.Parameters.AddWithValue("@NombreSP", nombreSP);
                conn.Open();
                object retObj = cmd.ExecuteScalar();
                if (retObj == null || retObj == DBNull.Value)
                    return false;
                // A result that is not an int is treated as no procedure.
                if (!(retObj is int))
                    return false;
                return ((int)retObj > 0);
            }
        }

        /// <summary>
        /// Lista los idiomas de documentos disponibles.
        /// </summary>
        /// <remarks>
        /// IDIdiomaDoc | IdiomaDoc
        /// </remarks>
        /// <returns></returns>
        public static DataTable ListarIdiomasDocDisponibles()
        {
            const string proc = "[addin].[ListarIdiomasDocDisponibles]";
            var ret = new DataTable();
            // When the procedure is absent, a fixed table is built with the same two columns and
            // the IDs 1, 2 and 3 for the Castellano, Euskera and bilingual entries, their text
            // taken from resources. When it exists, the server's result defines the columns and
            // rows.
            if (!ExisteStoreProc(proc))
            {
                ret.Columns.Add("IDIdiomaDoc", typeof (short));
                ret.Columns.Add("IdiomaDoc", typeof (string));

                var filaCastellano = ret.NewRow();
                filaCastellano["IDIdiomaDoc"] = (short)1;
                filaCastellano["IdiomaDoc"] = Global_Resources.DocIdiomaCastellano;
                ret.Rows.Add(filaCastellano);

                var filaEuskera = ret.NewRow();
                filaEuskera["IDIdiomaDoc"] = (short)2;
                filaEuskera["IdiomaDoc"] = Global_Resources.DocIdiomaEuskera;
                ret.Rows.Add(filaEuskera);

                var filaBilingue = ret.NewRow();
                filaBilingue["IDIdiomaDoc"] = (short)3;
                filaBilingue["IdiomaDoc"] = Global_Resources.DocIdiomaBilingue;
                ret.Rows.Add(filaBilingue);
            }
            else
            {
                // Without a user language the invariant culture is used, whose LCID is 127, so the
                // procedure always receives a number.
                var cultureInfo = (Global.IdiomaUsuario == null) ? System.Globalization.CultureInfo.InvariantCulture : Global.IdiomaUsuario;

                using (var conn = new SqlConnection(Global.ConexionSQL))
                {
                    var cmd = new SqlCommand(proc, conn) {CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.Add(new SqlParameter("@LCID", SqlDbType.Int) { Value = cultureInfo.LCID});
                    conn.Open();
                    new SqlDataAdapter(cmd).Fill(ret);
                }
            }
            return ret;
        }

        /// <summary>
        /// Obtiene datos del documento en función de un objeto proveniente del custom xml del documento.
        /// </summary>
        /// <param name="propiedadesDoc"></param>
        /// <returns></returns>
        public static DataTable DatosDocumentoDesdePropiedadesDoc(PropiedadesDocumento propiedadesDoc)
        {
            const string proc = "addin.DatosDocumento";
            // Returns null when the procedure does not exist in the connected database, so callers
            // must handle both null and an empty table. Errors after this check propagate.
            if (!ExisteStoreProc(proc))
                return null;

            var retDT = new DataTable("DatosDocumento");
            using (var conn = new SqlConnection(Global.ConexionSQL))
            {
                var cmd = new SqlCommand(proc, conn) { CommandType = CommandType.StoredProcedure };
                // Each property that is null, or a nullable without a value, is sent as
                // DBNull.Value so it reaches the procedure as SQL NULL. AddWithValue infers each
                // SQL type from the .NET type of the value.
                cmd.Parameters.AddWithValue("@propAutor", (object)propiedadesDoc.Autor ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@propCodigoCatalogo", (object)propiedadesDoc.CodigoCatalogo ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@propCodigoExpediente", (object)propiedadesDoc.CodigoExpediente ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@propIDGlobalDoc", propiedadesDoc.IDGlobalDoc.HasValue ? (object)propiedadesDoc.IDGlobalDoc.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@propIDIdiomaDoc", propiedadesDoc.IDIdiomaDoc.HasValue ? (object)propiedadesDoc.IDIdiomaDoc.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@propIdioma", (object)propiedadesDoc.Idioma ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@propIDOrganismo", propiedadesDoc.IDOrganismo.HasValue ? (object)propiedadesDoc.IDOrganismo.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@propNumeroTramite", propiedadesDoc.NumeroTramite.HasValue ? (object)propiedadesDoc.NumeroTramite.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@propPlantilla", (object)propiedadesDoc.Plantilla ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@propPoblacion", (object)propiedadesDoc.Poblacion ?? DBNull.Value);
                conn.Open();
                new SqlDataAdapter(cmd).Fill(retDT);
                return retDT;
            }
        }

        /// <summary>
        /// Evalua el valor. Si es nulo o DBNull, se devuelve el valor de la variable defValor, de lo contrario
        /// devuelve el valor (con casting en la operación)
        /// </summary>
        /// <typeparam name="T">tipo del resultado y de defValor</typeparam>
        /// <param name="rw">registro de un datatable</param>
        /// <param name="columna">nombre de la columna</param>
        /// <param name="defValor">valor en caso de NULL, nothing, etc..</param>
        /// <returns>T</returns>
        public static T Extraer<T>(this DataRow rw, string columna, T defValor = default(T))
        {
            // Returns defValor for a NULL cell. rw.IsNull throws for a column name the table does
            // not have.
            if (rw.IsNull(columna))
                return defValor;

            var valorStored = rw[columna];
            try
            {
                // The cast unboxes, so T must match the stored type exactly. A smallint column
                // holds a short: Extraer<int> on it throws, while Extraer<short> or
                // Extraer<short?> works. The failure is rethrown as a plain Exception with the
                // column name in its message, so callers cannot catch it as InvalidCastException.
                return (T) valorStored;
            }
            catch (Exception dbEx)
            {
                throw new Exception("No se puede convertir " + columna + ". " + dbEx.Message);
            }
        }

    }

}
