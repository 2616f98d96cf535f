/*
 * Runs Global's document routines on the template at data/plantilla.docx, with PonerTitulo at
 * Inicio and SaltoLinea off. Tests place a collapsed selection with Tras, call one routine, and
 * then assert on Content.Text and on the full field names listed by region.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace ZenraVik.Tests
{
    /// <summary>The add-in's document jobs (Global) on a template opened from tests/data/plantilla.docx in the Word stand-in.</summary>
    public class WordStandInTests : IDisposable
    {
        readonly Anfitrion anfitrion = new Anfitrion();
        ApplicationClass Word => anfitrion.Aplicacion;

        readonly Document doc;

        public WordStandInTests()
        {
            // The path is resolved from the run's base directory, so the data file must sit next
            // to the built tests.
            doc = Word.Documents.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "plantilla.docx"));
            // With these settings the expected text "Estimado De «Ciudad»" has the title in front
            // of the field and no line break after it.
            Global.PonerTitulo = PosicionTituloMergeField.Inicio;
            Global.SaltoLinea = false;
        }

        public void Dispose() => anfitrion.Cerrar();

        /// <summary>
        /// Full names of all fields in the order region processing lists them.
        /// </summary>
        static string[] Nombres() => Global.DocObtenColeccionMergeFieldRegion().ListaTodos.Select(c => c.NombreCompleto).ToArray();

        /// <summary>Word position just after the shown text `tras` (a field shows as «name»; after it means past its end mark).</summary>
        int Tras(string tras)
        {
            var r = doc.Content;
            // Maps the index of the last shown character to a Word position and adds one, landing
            // just after it; for «Imp that character is p.
            int p = Word.TextPositions(r)[r.Text.IndexOf(tras) + tras.Length - 1] + 1;
            // A shown text ending in » closes a field, and its end mark takes one more position.
            return tras.EndsWith("»") ? p + 1 : p;
        }

        [Fact]
        public void ListaLosCamposDeCuerpoCabeceraYPieConSusRegiones()
        {
            // The first seven listed fields cover body, header and footer in that order of first
            // appearance. The custom property is read back as "--".
            var c = Global.DocObtenColeccionMergeFieldRegion();
            Assert.Empty(c.Errores);
            Assert.Equal(new[] { "Nombre", "Lineas", "Lineas.Importe", "Lineas", "Total", "CodigoDoc", "Pagina", "Firma", "CodigoDoc", "Pagina" },
                c.ListaTodos.Select(m => m.NombreCompleto));
            Assert.Equal(new[] { TipoPosicion.Cuerpo, TipoPosicion.Cabecera, TipoPosicion.Pie },
                c.ListaTodos.Take(7).Select(m => m.CampoData.SeccionEnDoc.Tipo).Distinct().ToArray());
            Assert.Equal("--", Global.DocGetCustomProperty("talnenixNumeroTramite"));
        }

        [Fact]
        public void AñadeElCampoConSuTituloEnElCursorYLoBorra()
        {
            Word.Selection.SetRange(Tras("Estimado "), Tras("Estimado "));
            // The title De and a space go before the new field at the cursor, and the cursor ends
            // just past «Ciudad».
            Global.DocAñadirMergeField(new MngVariable { Nombre = "Ciudad", Titulo = "De" });

            Assert.StartsWith("Estimado De «Ciudad»«Nombre».", doc.Content.Text);
            Assert.Equal(new[] { "Ciudad", "Nombre", "Lineas" }, Nombres().Take(3));
            Assert.Equal(Tras("«Ciudad»"), Word.Selection.Start);

            // Eliminar removes the field but leaves its title text, as the next assertion shows.
            Global.DocObtenColeccionMergeFieldRegion().ListaTodos[0].CampoData.Eliminar();
            Assert.StartsWith("Estimado De «Nombre».", doc.Content.Text);
            Assert.Equal("Nombre", Nombres()[0]);
        }

        [Fact]
        public void LaRegionDestinoEsLaDelCampoAnteriorAlCursor()
        {
            // A cursor inside «Importe» resolves to region Lineas and moves the selection just
            // past that field.
            Word.Selection.SetRange(Tras("Importe: «Imp"), Tras("Importe: «Imp"));
            Assert.Equal("Lineas", Global.ObtenRegionDestinoInsercion().NombreCompleto);
            Assert.Equal(Tras("«Importe»"), Word.Selection.Start);

            Word.Selection.SetRange(Tras("«TableEnd:Lineas»"), Tras("«TableEnd:Lineas»"));
            Assert.Equal("", Global.ObtenRegionDestinoInsercion().NombreCompleto);

            Word.Selection.SetRange(Tras("«TableStart:Lineas»"), Tras("«TableStart:Lineas»"));
            // A field inserted right after TableStart:Lineas joins that region and is listed as
            // Lineas.Fecha.
            Global.DocAñadirMergeField(new MngVariable { Nombre = "Fecha" });
            Assert.Contains("Lineas.Fecha", Nombres());
        }

        [Fact]
        public void CambiarNombreReescribeElCodigoYElResultado()
        {
            var campo = Global.DocObtenColeccionMergeFieldRegion().ListaTodos.Single(c => c.NombreCompleto == "Lineas.Importe").CampoData;
            campo.CambiarNombre("Precio");
            // Renaming rewrites the field code and keeps its MERGEFORMAT switch; the listing keeps
            // the Lineas prefix.
            Assert.Equal(" MERGEFIELD Precio \\* MERGEFORMAT ", campo.Field.Code.Text);
            Assert.Contains("Importe: «Precio»", doc.Content.Text);
            Assert.Equal("Lineas.Precio", Nombres()[2]);
        }

        [Fact]
        public void InsertarTablaEnLaCabeceraLaVaciaYNoTocaElCuerpo()
        {
            Range r = doc.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
            // A 2x3 table replaces the header's content, so both CodigoDoc entries drop out while
            // Pagina still appears twice.
            Table t = Global.InsertarTabla(ref r, 2, 3);
            t.Cell(2, 3).Range.Text = "x";

            // Each cell and row end shows as \r\a: four marks for row 1, two empty cells, x with
            // its mark, the row end, then the final paragraph mark.
            Assert.Equal("\r\a\r\a\r\a\r\a\r\a\r\ax\r\a\r\a\r", doc.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text);
            Assert.DoesNotContain("CodigoDoc", Nombres());
            Assert.Equal(new[] { "Nombre", "Lineas", "Lineas.Importe", "Lineas", "Total", "Pagina", "Firma", "Pagina" }, Nombres());
        }

        [Fact]
        public void InsertarTablaSobreElTextoDeLaPrimeraCeldaLaPoneDelanteSinJuntarlas()
        {
            var celda = doc.Content.Tables[1].Cell(1, 1).Range;
            // End - 1 leaves out the cell's end-of-cell mark.
            Range r = doc.Range(celda.Start, celda.End - 1);
            Global.InsertarTabla(ref r, 1, 2);

            // Two tables mean the new table was not merged into the old one; Tables[1] is the new
            // table in front.
            Assert.Equal(2, doc.Content.Tables.Count);
            Assert.Contains("«TableEnd:Lineas»\r\r\a\r\a\r\a\r\r\aValor\r\a", doc.Content.Text);
            Assert.Equal(WdColor.wdColorAutomatic, doc.Content.Tables[1].Shading.BackgroundPatternColor);
        }
    }
}
