using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WordHost;
using Xunit;
using static ZenraVik.Tests.Anfitrion;

namespace ZenraVik.Tests
{
    /// <summary>
    /// Arranque, estado de cada documento, conexión SQL, parámetros, créditos y paneles recordados, con el
    /// complemento cargado en el anfitrión de Word (stubs/Word) contra el sustituto de SQL Server.
    /// </summary>
    public class ArranqueTests : IDisposable
    {
        static readonly string Muestras = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SqlServer/muestras");
        /// <summary>
        /// Where the add-in keeps the user's parameters between runs; the tests delete it, corrupt
        /// it, or let the add-in write it when the window closes.
        /// </summary>
        static readonly string FicheroConfig = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CGS S.L", "ZenraVik", "User.config");
        /// <summary>
        /// Not readonly, because the restart tests close this window and assign a new one.
        /// </summary>
        HostForm host;

        public ArranqueTests()
        {
            File.Delete(FicheroConfig);
            host = Arrancar();
        }

        public void Dispose()
        {
            host.Close();
            File.Delete(FicheroConfig);
            // A test that picks Basque leaves it as the thread's UI culture, which would carry
            // over into later tests on the same thread.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// With no files, OnShown adds one blank document. WinForms raises Shown after Show has
        /// returned, so DoEvents lets it run, together with any redraw queued through BeginInvoke.
        /// Only then is the add-in's state settled before the test goes on.
        /// </summary>
        static HostForm Arrancar(params string[] ficheros)
        {
            var h = new HostForm(ficheros);
            h.Show();
            Application.DoEvents();
            return h;
        }

        static string Muestra(string nombre) => Path.GetFullPath(Path.Combine(Muestras, nombre));

        /// <summary>
        /// Ribbon labels may wrap onto two lines with "\n", so the text is compared with spaces;
        /// Single fails the test when no button or several buttons carry that label.
        /// </summary>
        Button Boton(string texto) => Controles(host).OfType<Button>().Single(b => b.Text.Replace("\n", " ") == texto);

        /// <summary>
        /// The host's document view is multiline, so this yields only the add-in's read-only
        /// one-line boxes, where it shows the active template's data.
        /// </summary>
        IEnumerable<string> Cajas => Controles(host).OfType<TextBox>().Where(t => t.ReadOnly && !t.Multiline).Select(t => t.Text);

        /// <summary>
        /// Find searches all descendants by control name; Single fails when the name is missing or
        /// repeated.
        /// </summary>
        static T Hijo<T>(Control f, string nombre) where T : Control => (T)f.Controls.Find(nombre, true).Single();

        [Fact]
        public void ElEstadoSigueAlDocumentoActivo()
        {
            // Kept so the blank document can be made active again after the template opens.
            var vacio = host.Word.ActiveDocument;
            Assert.Equal(TipoDocActivo.Documento, Global.TipoDocActivo);
            Assert.False(Boton("Fórmulas").Enabled);
            Assert.True(Boton("Imágenes").Enabled);

            host.Open(Muestra("PLANTEJEMPLO_es.docx"));
            Assert.Equal(TipoDocActivo.Plantilla, Global.TipoDocActivo);
            Assert.Equal("PLANTEJEMPLO", Global.PlantillaActiva.Codigo);
            Assert.Subset(new HashSet<string>(Cajas), new HashSet<string> { "Tramitación", "PLANTEJEMPLO", "Castellano", "ZenraVik" });
            Assert.True(Boton("Fórmulas").Enabled);

            // Activate raises DocumentChange, so the add-in must drop the template's data although
            // the template stays open.
            host.Activate(vacio);
            Assert.Equal(TipoDocActivo.Documento, Global.TipoDocActivo);
            Assert.DoesNotContain("PLANTEJEMPLO", Cajas);

            // Closing the blank document leaves the template as the only one, which the host
            // activates, so the state returns to Plantilla. The next close leaves no document at
            // all.
            host.CloseActive();
            Assert.Equal(TipoDocActivo.Plantilla, Global.TipoDocActivo);
            host.CloseActive();
            Assert.Equal(TipoDocActivo.Ninguno, Global.TipoDocActivo);
            Assert.False(Boton("Imágenes").Enabled);
            Assert.True(Boton("Parámetros").Enabled);
            Assert.True(Boton("Conexión SQL").Enabled);
        }

        void CambiarBaseDatos(string baseDatos, bool aceptar)
        {
            // Armed before the click, because the dialog is modal and PerformClick blocks until it
            // closes.
            AlAbrirse<FormSelectDatabase>(f =>
            {
                Hijo<TextBox>(f, "txtBaseDatos").Text = baseDatos;
                Hijo<Button>(f, aceptar ? "buttonOK" : "buttonCancel").PerformClick();
            });
            Boton("Conexión SQL").PerformClick();
        }

        [Fact]
        public void ConexionSQLCambiaLaBaseDeDatosYResincroniza()
        {
            host.Open(Muestra("PLANTEJEMPLO_es.docx"));
            var mensajes = new List<string>();

            // Catches the one message box expected when the connection to a database that does not
            // exist fails.
            AceptarMensaje(mensajes);
            CambiarBaseDatos("NoExiste", true);
            Assert.Single(mensajes);
            Assert.Equal(TipoDocActivo.Ninguno, Global.TipoDocActivo);
            // The connection box shows the new database name although the connection failed, and
            // the template is no longer recognised.
            Assert.Contains("NoExiste", Cajas);
            Assert.DoesNotContain("PLANTEJEMPLO", Cajas);

            // Cancelling the dialog must leave the failed connection string in place.
            CambiarBaseDatos("ZenraVik", false);
            Assert.Contains("NoExiste", Global.ConexionSQL);

            CambiarBaseDatos("ZenraVik", true);
            // Still one message: the successful change shows none, and the open template is found
            // again in the restored database.
            Assert.Single(mensajes);
            Assert.Equal(TipoDocActivo.Plantilla, Global.TipoDocActivo);
            Assert.Contains("PLANTEJEMPLO", Cajas);
        }

        [Fact]
        public void ParametrosSeGuardanAlCerrarYSeLeenAlArrancar()
        {
            // Un fichero de configuración dañado se rehace al arrancar, como en un proceso nuevo, y se guarda en él.
            host.Close();
            File.WriteAllText(FicheroConfig, "no es xml");
            // Clears the cached configuration through reflection, so the next start reads the
            // damaged file as a new process would.
            typeof(Configuracion).GetField("configuracion", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var mensajes = new List<string>();
            // Armed before the restart; Empty then proves the damaged file was replaced without a
            // message, and the box that follows OK in Parámetros is caught here, so exactly one is
            // counted.
            AceptarMensaje(mensajes);
            host = Arrancar();
            Assert.Empty(mensajes);
            AlAbrirse<FormConfiguracion>(f =>
            {
                Hijo<CheckBox>(f, "chPonerTitulo").Checked = true;
                Hijo<RadioButton>(f, "rbDetras").Checked = true;
                Hijo<CheckBox>(f, "chSaltoLinea").Checked = true;
                // The third language in the list; the asserts below expect it to give eu-ES.
                Hijo<ComboBox>(f, "cboIdioma").SelectedIndex = 2;
                Hijo<TextBox>(f, "tbTextoCajetin").Text = "Verifique este documento";
                Hijo<Button>(f, "buttonOK").PerformClick();
            });
            Boton("Parámetros").PerformClick();
            Assert.Single(mensajes);
            Assert.Equal(PosicionTituloMergeField.Final, Global.PonerTitulo);
            Assert.True(Global.SaltoLinea);
            Assert.Equal("eu-ES", Global.IdiomaUsuario.Name);
            Assert.Equal("Verifique este documento", Global.TextosCajetin["es"]);

            host.Close();
            // Resetting the globals in memory means the next start can only get these values from
            // the file written when the window closed.
            Global.PonerTitulo = PosicionTituloMergeField.Ninguno;
            Global.SaltoLinea = false;
            Global.IdiomaUsuario = null;
            Global.ConexionSQL = null;

            host = Arrancar();
            Assert.Equal(PosicionTituloMergeField.Final, Global.PonerTitulo);
            Assert.True(Global.SaltoLinea);
            Assert.Equal("eu-ES", Thread.CurrentThread.CurrentUICulture.Name);
            Assert.Equal("Verifique este documento", Global.TextosCajetin["es"]);
            Assert.Equal(Conexion, Global.ConexionSQL);
        }

        [Fact]
        public void CreditosMuestraNombreYVersion()
        {
            string texto = null;
            AlAbrirse<FormAcercaDe>(f => { texto = string.Join(" ", Controles(f).Select(c => c.Text)); f.Close(); });
            // The credits button is a private field of the module; Invocar walks up its type's
            // bases to find the non-public Click method and rethrows any exception the form
            // raises.
            var creditos = typeof(AddinModule).GetField("btCreditos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Module);
            Invocar(creditos, "Click");
            Assert.Contains("ZenraVik", texto);
            Assert.Contains(typeof(AddinModule).Assembly.GetName().Version.ToString(), texto);
        }

        [Fact]
        public void LosPanelesAbiertosVuelvenConLaSiguientePlantilla()
        {
            host.Close();
            host = Arrancar(Muestra("PLANTEJEMPLO_es.docx"));
            Boton("Fórmulas").PerformClick();
            // Closing the template records which panes were open, so the formulas pane is expected
            // to be marked as visible and the template pane not.
            host.CloseActive();
            Assert.True(Global.PanelFormulasVisibleAlInicio);
            Assert.False(Global.PanelPlantillaVisibleAlInicio);

            host.Close();
            // With the flag cleared in memory, the formulas pane can only come back from the value
            // saved on closing.
            Global.PanelFormulasVisibleAlInicio = false;
            host = Arrancar();
            host.Open(Muestra("PLANTEJEMPLO_es.docx"));
            Assert.True(Global.EstaPanelCargado(TipoWordPanel.Formulas));
            Assert.False(Global.EstaPanelCargado(TipoWordPanel.Plantilla));
        }
    }
}
