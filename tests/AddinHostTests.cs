using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZenraVik.Tests
{
    /// <summary>
    /// El complemento cargado como lo carga el anfitrión de Word (stubs/Word): módulo conectado, plantilla de muestra
    /// abierta (DocumentOpen + DocumentChange) y un botón de la cinta pulsado.
    /// </summary>
    public class AddinHostTests
    {
        [Fact]
        public void AbrirPlantillaHabilitaLaCintaYFormulasAbreSuPanel()
        {
            var anfitrion = new Anfitrion();
            try
            {
                Assert.True(BBDD.TestConexion());
                Assert.Same(anfitrion.Modulo, AddinModule.CurrentInstance);
                var formulas = Anfitrion.Controles(anfitrion.Cinta).OfType<Button>().Single(b => b.Text == "Fórmulas");
                Assert.False(formulas.Enabled);

                Global.PlantillaActiva = BBDD.ObtenerIDPlantillaByCodigo("PLANTEJEMPLO", 1);
                var ruta = BBDD.ListarDocsPlantilla().Single(d => d.IDIdiomaDoc == 1).Ruta;
                Global.PlantillaActiva = null;
                anfitrion.Abrir(ruta);
                Assert.Equal(TipoDocActivo.Plantilla, Global.TipoDocActivo);
                Assert.Contains(Anfitrion.Controles(anfitrion.Cinta).OfType<TextBox>(), t => t.Text == "PLANTEJEMPLO");
                Assert.True(formulas.Enabled);

                formulas.PerformClick();
                var panel = Assert.IsType<WordPanelFormulas>(Global.GetPanel(TipoWordPanel.Formulas));
                Assert.True(panel.TieneDatos);
                Assert.True(Global.EstaPanelHabilitado(TipoWordPanel.Formulas));
                Assert.Contains(anfitrion.Paneles.Controls.Cast<Control>(), marco => marco.Visible && marco.Controls.Contains(panel));
            }
            finally
            {
                anfitrion.Ventana.Close();
            }
        }
    }
}
