using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace ZenraVik.Tests
{
    /// <summary>
    /// El complemento cargado como lo carga el anfitrión de Word (stubs/Word): módulo conectado, plantilla de muestra
    /// abierta (DocumentOpen + DocumentChange) y un botón de la cinta pulsado.
    /// </summary>
    public class AddinHostTests
    {
        const string Conexion = "Data Source=127.0.0.1,14330;Initial Catalog=ZenraVik;User ID=zenravik;Password=zenravik";

        static IEnumerable<Control> Controles(Control c) => c.Controls.Cast<Control>().SelectMany(h => new[] { h }.Concat(Controles(h)));

        [Fact]
        public void AbrirPlantillaHabilitaLaCintaYFormulasAbreSuPanel()
        {
            var word = new Word.ApplicationClass();
            var modulo = new AddinModule();
            Global.ConexionSQL = Conexion;
            Assert.True(BBDD.TestConexion());
            var ventana = new Form { Width = 1300, Height = 800 };
            var paneles = new Panel { Dock = DockStyle.Fill };
            var cinta = new Panel { Dock = DockStyle.Top, Height = 150 };
            ventana.Controls.Add(paneles);
            ventana.Controls.Add(cinta);
            modulo.ConnectToHost(word, 16, cinta, paneles);
            ventana.Show();
            try
            {
                Assert.Same(modulo, AddinModule.CurrentInstance);
                var formulas = Controles(cinta).OfType<Button>().Single(b => b.Text == "Fórmulas");
                Assert.False(formulas.Enabled);

                Global.PlantillaActiva = BBDD.ObtenerIDPlantillaByCodigo("PLANTEJEMPLO", 1);
                var doc = word.Documents.Open(BBDD.ListarDocsPlantilla().Single(d => d.IDIdiomaDoc == 1).Ruta);
                Global.PlantillaActiva = null;
                modulo.RaiseDocumentOpen(doc);
                modulo.RaiseDocumentChange();
                Assert.Equal(TipoDocActivo.Plantilla, Global.TipoDocActivo);
                Assert.Contains(Controles(cinta).OfType<TextBox>(), t => t.Text == "PLANTEJEMPLO");
                Assert.True(formulas.Enabled);

                formulas.PerformClick();
                var panel = Assert.IsType<WordPanelFormulas>(Global.GetPanel(TipoWordPanel.Formulas));
                Assert.True(panel.TieneDatos);
                Assert.True(Global.EstaPanelHabilitado(TipoWordPanel.Formulas));
                Assert.Contains(paneles.Controls.Cast<Control>(), marco => marco.Visible && marco.Controls.Contains(panel));
            }
            finally
            {
                ventana.Close();
            }
        }
    }
}
