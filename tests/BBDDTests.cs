/*
 * Runs the BBDD data layer against the database named by Anfitrion.Conexion. The constructor
 * points Global.ConexionSQL at it and loads PLANTEJEMPLO in language 1 as Global.PlantillaActiva
 * before every test. Tests that need Word open a template through an Anfitrion that is created
 * lazily and closed in Dispose. Many tests change rows in the database and then reload the Global
 * lists with the CargarLista methods, because their asserts read those lists. For that reason each
 * move, delete or regenerate call is followed by a reload before anything is checked.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenraVik.Clases;
using Word = Microsoft.Office.Interop.Word;

namespace ZenraVik.Tests
{
    /// <summary>
    /// Pruebas de BBDD contra el sustituto de SQL Server (stubs/SqlServer/start.sh) y su plantilla
    /// de muestra PLANTEJEMPLO, abierta en castellano en el sustituto de Word.
    /// </summary>
    public class BBDDTests : IDisposable
    {
        /// <summary>
        /// Tests that need a broken connection build it from this string by replacing the password
        /// or the catalog, and they restore it afterwards.
        /// </summary>
        const string Conexion = Anfitrion.Conexion;
        /// <summary>
        /// Stays null until Abrir runs, so tests that only query the database never start Word.
        /// </summary>
        Anfitrion anfitrion;

        /// <summary>
        /// xUnit creates a new instance for each test, so this setup runs again before every test.
        /// </summary>
        public BBDDTests()
        {
            Global.ConexionSQL = Conexion;
            // The tests expect this to be template ID 1 in Castellano, as
            // PlantillaDocumentosEIdiomas asserts.
            Global.PlantillaActiva = BBDD.ObtenerPlantillaByCodigo("PLANTEJEMPLO", 1);
        }

        /// <summary>El complemento cargado en el sustituto de Word con un documento abierto.</summary>
        Word.Document Abrir(string ruta)
        {
            // Reuses one Anfitrion within a test, so a second Abrir opens another document in the
            // same Word instance.
            anfitrion = anfitrion ?? new Anfitrion();
            return anfitrion.Aplicacion.Documents.Open(ruta);
        }

        /// <summary>
        /// The null-conditional skips closing in tests that never opened a document.
        /// </summary>
        public void Dispose() => anfitrion?.Cerrar();

        /// <summary>
        /// Opens template 1, then fills the four Global lists that the variable and formula tests
        /// read. A test that edits the database calls the matching loader again to see its change.
        /// </summary>
        void CargarListas()
        {
            Abrir(Anfitrion.Plantilla(1));
            BBDD.CargarListaVariables();
            BBDD.CargarListaFormulasB();
            BBDD.CargarListaFormulasP();
            BBDD.CargarListaVariablesP();
        }

        [Fact]
        public void ConexionSoloConLaClaveCorrecta()
        {
            Assert.True(BBDD.TestConexion());
            // A wrong password must make the test fail and also set Global.ConexionRota.
            Global.ConexionSQL = Conexion.Replace("Password=zenravik", "Password=otra");
            Assert.False(BBDD.TestConexion());
            Assert.True(Global.ConexionRota);
            // A missing catalog must fail too; the 2-second timeout keeps the test from waiting
            // the default period.
            Global.ConexionSQL = Conexion.Replace("Catalog=ZenraVik", "Catalog=NoExiste") + ";Connect Timeout=2";
            Assert.False(BBDD.TestConexion());
            // Restoring the string shows that a failed check does not stop a later good
            // connection.
            Global.ConexionSQL = Conexion;
            Assert.True(BBDD.TestConexion());
        }

        [Fact]
        public void PlantillaDocumentosEIdiomas()
        {
            var p = Global.PlantillaActiva;
            Assert.Equal(1, p.ID);
            Assert.Equal(1, p.Entorno);
            Assert.Equal("Castellano", p.txIdioma);
            // Language 2 exists for this code and language 3 does not. Both an absent language and
            // an unknown code give null rather than an exception.
            Assert.Equal(2, BBDD.ObtenerPlantillaByCodigo("PLANTEJEMPLO", 2).IDIdiomaDoc);
            Assert.Null(BBDD.ObtenerPlantillaByCodigo("PLANTEJEMPLO", 3));
            Assert.Null(BBDD.ObtenerPlantillaByCodigo("NOEXISTE", 1));

            // Both document rows, languages 1 and 2, must point at files that exist on disk.
            var docs = BBDD.ListarDocsPlantilla().ToList();
            Assert.Equal(new short[] { 1, 2 }, docs.Select(d => d.IDIdiomaDoc));
            Assert.All(docs, d => Assert.True(File.Exists(d.Ruta)));
            // Id 3 maps to the cultures es and eu in that order; an unknown id gives an empty
            // sequence.
            Assert.Equal(new[] { "es", "eu" }, BBDD.CargarIdiomasPlantilla(3).Select(c => c.Name));
            Assert.Empty(BBDD.CargarIdiomasPlantilla(9));

            // Accepts the bracketed, schema-qualified name and rejects a procedure that does not
            // exist.
            Assert.True(BBDD.ExisteStoreProc("[addin].[ListarIdiomasDocDisponibles]"));
            Assert.False(BBDD.ExisteStoreProc("addin.NoExiste"));
            // With IdiomaUsuario set to eu-ES the captions come back in Basque. It is reset to
            // null right after the call so later code sees the default.
            Global.IdiomaUsuario = new CultureInfo("eu-ES");
            var idiomas = BBDD.ListarIdiomasDocDisponibles();
            Global.IdiomaUsuario = null;
            Assert.Equal(new object[] { "Gaztelania", "Euskara", "Elebiduna" }, idiomas.Rows.Cast<DataRow>().Select(r => r["IdiomaDoc"]));
            // IDIdiomaDoc comes back as short, matching the short language ids used elsewhere in
            // these tests.
            Assert.IsType<short>(idiomas.Rows[0]["IDIdiomaDoc"]);
        }

        [Fact]
        public void DatosDelDocumentoGenerado()
        {
            // The generated sample document sits in the same folder as template 1.
            var ruta = Path.Combine(Path.GetDirectoryName(Anfitrion.Plantilla(1)), "DocumentoGenerado.docx");
            var doc = Abrir(ruta);
            // Wraps Word's custom properties so BBDD can read the document's identity from them.
            // The returned table carries IDGlobalDoc, Cudo, IDTramite and IDNum.
            var props = new PropiedadesDocumento((Microsoft.Office.Core.DocumentProperties)doc.CustomDocumentProperties);
            var dt = BBDD.DatosDocumentoDesdePropiedadesDoc(props);
            Assert.Equal(1001, dt.Rows[0]["IDGlobalDoc"]);
            Assert.Equal("A1B2C3D4E5F6", dt.Rows[0]["Cudo"]);
            // Builds a formula such as DocTramiteDAL(IDTramite, IDNum).UrlValidacion from the row
            // values and evaluates it. The result must be the validation address containing the
            // same Cudo.
            var url = BBDD.EjecutarFormulaObj(string.Format("DocTramiteDAL({0}, {1}).UrlValidacion", dt.Rows[0]["IDTramite"], dt.Rows[0]["IDNum"]));
            Assert.Equal("https://sede.ejemplo.eus/validacion?cudo=A1B2C3D4E5F6", url);
            doc.Close();
        }

        [Fact]
        public void VariablesDeBibliotecaYDePlantilla()
        {
            CargarListas();
            var nombre = Global.ListaVariables.Single(v => v.IDVar == "V001");
            Assert.Equal("NombreInteresado", nombre.Nombre);
            Assert.Equal("Nombre del interesado", nombre.Titulo);
            Assert.Equal(FormatoVariable.Opciones, Global.ListaVariables.Single(v => v.IDVar == "V007").Formato);
            Assert.Equal(1, Global.ListaVariables.Single(v => v.IDVar == "V007").IDEnum);
            // NumeroRegistro must not appear among the library variables.
            Assert.DoesNotContain(Global.ListaVariables, v => v.Nombre == "NumeroRegistro");
            // Each template entry pairs a variable with its category and a required flag.
            Assert.Contains(Global.ListaVariablesP, v => v.Variable.IDVar == "V001" && v.Categoria.Nombre == "Interesado" && v.EsObligatorio);

            // A newly linked variable ends up last, in category 0, and starts marked NoUsada.
            BBDD.EnlazarVariablesPlantilla("V003");
            BBDD.CargarListaVariablesP();
            var nueva = Global.ListaVariablesP.Last();
            Assert.Equal("V003", nueva.Variable.IDVar);
            Assert.Equal(0, nueva.Categoria.IDCat);
            Assert.True(nueva.NoUsada);
            BBDD.SetNoUsadaVariablePlantilla("V003", false);
            BBDD.CargarListaVariablesP();
            Assert.False(Global.ListaVariablesP.Single(v => v.Variable.IDVar == "V003").NoUsada);
            BBDD.QuitarVariablesPlantilla("V003");
            BBDD.CargarListaVariablesP();
            Assert.DoesNotContain(Global.ListaVariablesP, v => v.Variable.IDVar == "V003");

            // Linking an unknown id raises SqlException. So does changing NoUsada on V003, which
            // was unlinked just above.
            Assert.Throws<SqlException>(() => BBDD.EnlazarVariablesPlantilla("ZZZZ"));
            Assert.Throws<SqlException>(() => BBDD.SetNoUsadaVariablePlantilla("V003", true));
        }

        [Fact]
        public void CategoriasYMovimientosDeVariables()
        {
            CargarListas();
            // The returned id must equal ListaCatsPlantillas.Count as it stands after the call.
            short cat = BBDD.CrearCatVarPlantilla("Pruebas");
            Assert.Equal(Global.ListaCatsPlantillas.Count, cat);
            // The duplicate check ignores case, and a blank name is refused; both return -1.
            Assert.Equal(-1, BBDD.CrearCatVarPlantilla("pruebas"));
            Assert.Equal(-1, BBDD.CrearCatVarPlantilla(" "));

            // A null order moves V005 into the new category without a position. The category is
            // then moved to position 1.
            Assert.True(BBDD.MoverVariablePlantilla("V005", null, cat));
            Assert.True(BBDD.MoverCatPlantilla(cat, 1));
            BBDD.RegenerarOrderFromVarsPlantilla();
            BBDD.CargarListaVariablesP();
            // After regeneration the category ids must run 0..n-1 with no gaps.
            Assert.Equal(Enumerable.Range(0, Global.ListaCatsPlantillas.Count).Select(i => (short)i), Global.ListaCatsPlantillas.Select(c => c.IDCat));
            Assert.Equal(new[] { "General", "Pruebas", "Interesado", "Expediente" }, Global.ListaCatsPlantillas.Take(4).Select(c => c.Nombre));
            var v005 = Global.ListaVariablesP.First();
            Assert.Equal("V005", v005.Variable.IDVar);
            Assert.Equal(1, v005.Categoria.IDCat);
            // Variable Orden values must run 1..n with no gaps, and V005 must now be first with
            // category id 1.
            Assert.Equal(Enumerable.Range(1, Global.ListaVariablesP.Count).Select(i => (short)i), Global.ListaVariablesP.Select(v => v.Orden));

            // Delante de la variable de orden 3 (V002), en la categoría Interesado.
            Assert.True(BBDD.MoverVariablePlantilla("V005", 3, 2));
            // Regenerating after the move leaves V005 between V001 and V002.
            BBDD.RegenerarOrderFromVarsPlantilla();
            BBDD.CargarListaVariablesP();
            Assert.Equal(new[] { "V001", "V005", "V002", "V004" }, Global.ListaVariablesP.Take(4).Select(v => v.Variable.IDVar));

            // Pruebas baja delante de Expediente; al borrarla no quedan huecos.
            Assert.True(BBDD.MoverCatPlantilla(1, 3));
            BBDD.CargarListaVariablesP();
            Assert.Equal(new[] { "General", "Interesado", "Pruebas", "Expediente" }, Global.ListaCatsPlantillas.Take(4).Select(c => c.Nombre));
            // Deleting Pruebas (now id 2) is allowed, but category 0 cannot be deleted and the
            // call throws SqlException.
            BBDD.EliminarCatPlantilla(2);
            Assert.Throws<SqlException>(() => BBDD.EliminarCatPlantilla(0));
            Assert.True(BBDD.MoverVariablePlantilla("V005", null, 0));
            BBDD.RegenerarOrderFromVarsPlantilla();
            BBDD.CargarListaVariablesP();
            // The remaining categories close the gap, and V005, moved back to General, heads the
            // variable list.
            Assert.Equal(new[] { "General", "Interesado", "Expediente" }, Global.ListaCatsPlantillas.Take(3).Select(c => c.Nombre));
            Assert.Equal(new[] { "V005", "V001", "V002", "V004" }, Global.ListaVariablesP.Take(4).Select(v => v.Variable.IDVar));
        }

        [Fact]
        public void FormulasAltaListadoYMovimientos()
        {
            CargarListas();
            // Library formulas carry positive ids, and the template list includes the dotted
            // region formula Lineas.Importe.
            Assert.Contains(Global.ListaFormulasB, f => f.Nombre == "FechaHoy" && f.IDFormula > 0);
            Assert.Contains(Global.ColeccionFormulasP, f => f.Nombre == "Lineas.Importe");
            // The first AgregarFormula inserts the row and writes the new id back into IDFormula.
            var nueva = new MngFormulaPlantilla(Global.PlantillaActiva.ID) { NombreVariable = "Prueba", Formula = "Hoy()" };
            BBDD.AgregarFormula(nueva);
            short id = nueva.IDFormula;
            Assert.True(id > 6);
            BBDD.CargarListaFormulasP();
            Assert.Equal("Hoy()", Global.ColeccionFormulasP.Single(f => f.Nombre == "Prueba").Formula);
            nueva.Formula = "Mayusculas(NombreInteresado)";
            // Calling it again on the same object keeps the id, so the second call updates the
            // formula instead of adding another.
            BBDD.AgregarFormula(nueva);
            Assert.Equal(id, nueva.IDFormula);

            // La nueva fórmula pasa a la primera posición y las demás suben uno.
            Assert.True(BBDD.ReservarIDFormulas(1, 1));
            // The new formula is moved by id + 1 because reserving slot 1 has shifted the ids up
            // by one. RegenerarIDFormulaFromFormula then renumbers, so Prueba gets 1 and Saludo
            // gets 2.
            Assert.True(BBDD.MoverFormulaPlantilla((short)(id + 1), 1));
            BBDD.RegenerarIDFormulaFromFormula();
            BBDD.CargarListaFormulasP();
            Assert.Equal("Prueba", Global.ColeccionFormulasP.Single(f => f.IDFormula == 1).Nombre);
            Assert.Equal("Saludo", Global.ColeccionFormulasP.Single(f => f.IDFormula == 2).Nombre);
            Assert.Equal("Mayusculas(NombreInteresado)", Global.ColeccionFormulasP.Single(f => f.IDFormula == 1).Formula);

            // After the delete and the regeneration the ids close up again, and Saludo returns to
            // 1.
            BBDD.SetNoUsadaFormulaPlantilla(1, true);
            BBDD.EliminarFormula(1);
            BBDD.RegenerarIDFormulaFromFormula();
            BBDD.CargarListaFormulasP();
            Assert.DoesNotContain(Global.ColeccionFormulasP, f => f.Nombre == "Prueba");
            Assert.Equal("Saludo", Global.ColeccionFormulasP.Single(f => f.IDFormula == 1).Nombre);
            // An unknown formula id raises SqlException.
            Assert.Throws<SqlException>(() => BBDD.SetNoUsadaFormulaPlantilla(999, true));
        }

        [Fact]
        public void EnumeradosConSusIdiomas()
        {
            var enums = BBDD.DTListaEnums();
            Assert.Equal(new object[] { "SINO", "TIPOSOL" }, enums.Rows.Cast<DataRow>().Select(r => r["CodEnum"]));
            // A language of -1 returns the default titles of enum 1's items.
            var items = BBDD.DTListaEnumItems(1, -1);
            Assert.Equal(new object[] { "Nueva", "Renovación", "Baja" }, items.Rows.Cast<DataRow>().Select(r => r["Titulo"]));
            // The ID column holds culture identifiers, which are turned into names here.
            Assert.Equal(new[] { "es", "eu" },
                BBDD.DTListaEnumItemsIdiomas(1, 1).Rows.Cast<DataRow>().Select(r => new CultureInfo((short)r["ID"]).Name));
            // Item 1 in language 45 gives its translated title, and -1 falls back to the default
            // title. A missing item gives null.
            Assert.Equal("Berria", BBDD.DRObtenEnumItem(1, 1, 45)["Titulo"]);
            Assert.Equal("Nueva", BBDD.DRObtenEnumItem(1, 1, -1)["Titulo"]);
            Assert.Equal("Baja", BBDD.DRObtenEnumItem(1, 3, 45)["Titulo"]);
            Assert.Null(BBDD.DRObtenEnumItem(1, 9, -1));
        }

        [Fact]
        public void VerificacionDeLaPlantilla()
        {
            CargarListas();
            string[] campos;
            // Template document 2 lists its fields in document order, with TableStart/TableEnd
            // markers around the Lineas region and repeated names kept.
            Assert.True(BBDD.TryListarNombreCamposEnPlantilla(2, out campos));
            Assert.Equal(new[] { "Saludo", "NombreInteresado", "DNIInteresado", "NumeroExpediente", "TipoSolicitudTexto", "TableStart:Lineas",
                "Descripcion", "Importe", "TableEnd:Lineas", "FechaResolucion", "NumeroExpediente" }, campos);
            // El servidor lee el documento en el mismo orden que el complemento en Word (cerrado: abierto está en uso).
            var enWord = Global.DocObtenColeccionMergeFieldRegion().ListaTodos.Select(c => c.NombreCompleto).ToList();
            // Template 1 is open in Word, so the listing fails until the document is closed. The
            // closed file's listing, rebuilt as a region collection, must then match the names
            // Word reported.
            Assert.False(BBDD.TryListarNombreCamposEnPlantilla(1, out campos));
            anfitrion.Aplicacion.ActiveDocument.Close();
            Assert.True(BBDD.TryListarNombreCamposEnPlantilla(1, out campos));
            Assert.Equal(enWord, Global.GenerarColeccionMergeFieldRegion(campos).ListaTodos.Select(c => c.NombreCompleto));
            // Reopened so the rest of the test has an active document.
            Abrir(Anfitrion.Plantilla(1));

            var ruta = Anfitrion.Plantilla(2);
            // Creates an owner file next to template 2, named "~$" plus the file name without its
            // first two characters. The finally block deletes it so a failed assert cannot leave
            // the template looking locked.
            var propietario = Path.Combine(Path.GetDirectoryName(ruta), "~$" + Path.GetFileName(ruta).Substring(2));
            File.WriteAllText(propietario, "zenravik");
            try
            {
                Assert.True(BBDD.EstaFicheroBloqueado(ruta));
                // While the owner file exists the listing fails and returns an empty array, and
                // PlantillaVerificar throws.
                Assert.False(BBDD.TryListarNombreCamposEnPlantilla(2, out campos));
                Assert.Empty(campos);
                Assert.Throws<Exception>(() => BBDD.PlantillaVerificar());
            }
            finally { File.Delete(propietario); }
            Assert.False(BBDD.EstaFicheroBloqueado(ruta));

            // With the lock gone, verification runs and its results are stored: the reloaded lists
            // show TieneError on the unclosed formula and NoUsada on V007 only.
            BBDD.PlantillaVerificar();
            BBDD.CargarListaFormulasP();
            BBDD.CargarListaVariablesP();
            Assert.True(Global.ColeccionFormulasP.Single(f => f.Nombre == "NombreSinCerrar").TieneError);
            Assert.False(Global.ColeccionFormulasP.Single(f => f.Nombre == "Lineas.Importe").TieneError);
            Assert.True(Global.ListaVariablesP.Single(v => v.Variable.IDVar == "V007").NoUsada);
            Assert.False(Global.ListaVariablesP.Single(v => v.Variable.IDVar == "V004").NoUsada);
            Assert.Equal("", BBDD.ObtenerPlantillaByCodigo("PLANTEJEMPLO", 1).Anotaciones);

            // A 600-character text is stored cut to 510 characters, and null is read back as an
            // empty string.
            BBDD.SetPlantillaAnotaciones(new string('x', 600));
            Assert.Equal(510, BBDD.ObtenerPlantillaByCodigo("PLANTEJEMPLO", 1).Anotaciones.Length);
            BBDD.SetPlantillaAnotaciones(null);
            Assert.Equal("", BBDD.ObtenerPlantillaByCodigo("PLANTEJEMPLO", 1).Anotaciones);
        }
    }
}
