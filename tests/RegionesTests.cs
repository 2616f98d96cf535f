/*
 * Checks how Global.GenerarColeccionMergeFieldRegion pairs TableStart:/TableEnd: field names into
 * nested regions and names each field by its region path. Also checks the parent, level and delta
 * arithmetic of RegionID.
 */
using System.Linq;
using RENBEREX.Dallara.Combinacion;
using Xunit;

namespace ZenraVik.Tests
{
    public class RegionesTests
    {
        static ColeccionMergeFieldRegion<SimpleCampoMergeField> Procesar(params string[] campos)
        {
            return Global.GenerarColeccionMergeFieldRegion(campos);
        }

        [Fact]
        public void RegionesAnidadasSeEmparejan()
        {
            // Start and end markers belong to the enclosing region: TableStart:B lies in A while y
            // lies in A.B and is named A.B.y. z, after TableEnd:A, is back at the root.
            var c = Procesar("TableStart:A", "x", "TableStart:B", "y", "TableEnd:B", "TableEnd:A", "z");
            Assert.Empty(c.Errores);
            Assert.Equal(new[] { "", "A", "A", "A.B", "A", "", "" }, c.ListaTodos.Select(m => m.PerteneceRegion.NombreCompleto));
            Assert.Equal(new[] { "A", "A.x", "A.B", "A.B.y", "A.B", "A", "z" }, c.ListaTodos.Select(m => m.NombreCompleto));
        }

        [Fact]
        public void FinSinRegionAbiertaOCruzadaDaError()
        {
            // Gives two errors, an end with nothing open and TableEnd:C while B is open. The
            // mismatched end does not close B, so TableEnd:B still does.
            var c = Procesar("TableEnd:A", "TableStart:B", "TableEnd:C", "TableEnd:B");
            Assert.Equal(2, c.Errores.Count);
            Assert.Contains("TableEnd:A", c.Errores[0]);
            Assert.Contains("'B'", c.Errores[1]);
            Assert.Equal(new[] { "", "", "B", "" }, c.ListaTodos.Select(m => m.PerteneceRegion.NombreCompleto));
        }

        [Fact]
        public void RegionSinCerrarDaError()
        {
            var c = Procesar("TableStart:A", "x");
            Assert.Single(c.Errores);
            Assert.Contains("'A'", c.Errores[0]);
            Assert.True(c.HayIncidencias);
        }

        [Fact]
        public void RegionIDPadreYDelta()
        {
            // A.B has level 2; the delta from A to A.B.C goes down two levels with names B and C.
            var ab = new RegionID("A.B");
            Assert.Equal(2, ab.Nivel);
            Assert.Equal(new RegionID("A"), ab.Padre);
            Assert.Null(new RegionID().Padre);
            Assert.Equal("A.B.x", ab.CrearNombreCompletoVariable("x"));
            var d = new RegionID("A").Delta(new RegionID("A.B.C"));
            Assert.Equal(2, d.CambioNivel);
            Assert.Equal(new[] { "B", "C" }, d.CambioNombre);
            Assert.Equal(-1, ab.Delta(new RegionID("A")).CambioNivel);
            Assert.Null(ab.Delta(new RegionID("X.B")));
        }
    }
}
