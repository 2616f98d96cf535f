/*
 * Holds the values for one document's stamp box ("cajetín") and writes them into Word table cells.
 * The constructor fills the identifiers, Codigo, Poblacion and Cudo from the first row of a
 * DataTable. When Cudo is non-empty, GenerarFinal asks BBDD.EjecutarFormulaObj for the validation
 * URL and then for a QR image built from that URL. GenerarFinal must therefore run before
 * InsertarUrlValidacion and InsertarImgQR, or those two properties stay null and the methods
 * insert nothing. Each Insertar method sets the font on its target cell and writes one value at
 * the start of that cell.
 */
using System;
using System.Data;
using Microsoft.Office.Interop.Word;
using System.Globalization;
using ZenraVik.Clases;

namespace ZenraVik.Clases
{
    public class DatosTextosCajetin : IDatosCajetin
    {
        public int IDGlobalDoc { get; set; }
        public Int16 IDIdiomaDoc { get; set; }
        public int IDTramite { get; set; }
        public Int16 IDNum { get; set; }
        public string Codigo { get; set; }
        public string UrlValidacion { get; set; }
        public string Poblacion { get; set; }
        public string Cudo { get; set; }
        public byte[] ImgQR { get; set; }

        public DatosTextosCajetin(DataTable tb)
        {
            // With a null or empty table every property keeps its default: zero for the numbers
            // and null for the strings, which the Insertar methods skip. In contrast, a DBNull
            // column becomes string.Empty, and an empty string is still written.
            if (tb != null && tb.Rows.Count > 0)
            {
                // Only the first row is read. Unboxing needs the column to hold exactly Int32
                // here, or Int16 for the Int16 fields, or the cast throws InvalidCastException.
                IDGlobalDoc = tb.Rows[0].IsNull("IDGlobalDoc") ? 0 : (int)tb.Rows[0]["IDGlobalDoc"];
                IDIdiomaDoc = tb.Rows[0].IsNull("IDIdiomaDoc") ? (Int16)0 : (Int16)tb.Rows[0]["IDIdiomaDoc"];
                Codigo = tb.Rows[0].IsNull("CodigoCat") ? string.Empty : tb.Rows[0]["CodigoCat"] as string;
                Poblacion = tb.Rows[0].IsNull("Poblacion") ? string.Empty : tb.Rows[0]["Poblacion"] as string;
                Cudo = tb.Rows[0].IsNull("Cudo") ? string.Empty : tb.Rows[0]["Cudo"] as string;
                IDTramite = tb.Rows[0].IsNull("IDTramite") ? 0 : (int)tb.Rows[0]["IDTramite"];
                IDNum = tb.Rows[0].IsNull("IDNum") ? (Int16)0 : (Int16)tb.Rows[0]["IDNum"];
            }
        }

        public void GenerarFinal(CultureInfo[] listaIdiomas)
        {
            // A null or empty Cudo leaves UrlValidacion and ImgQR as they were.
            if (!string.IsNullOrEmpty(Cudo))
            {
                // The identifiers go into the formula text, so IDTramite 57 and IDNum 2 give
                // "DocTramiteDAL(57, 2).UrlValidacion". A null result makes ToString throw
                // NullReferenceException.
                UrlValidacion = BBDD.EjecutarFormulaObj(string.Format("DocTramiteDAL({0}, {1}).UrlValidacion",
                    IDTramite, IDNum)).ToString();
                // The URL is placed inside double quotes in the formula text. The cast requires
                // the result to be a byte array.
                ImgQR = (byte[])BBDD.EjecutarFormulaObj(string.Format(
                    "CodigoBarrasQR(\"{0}\").Imagen(20,20,3).Bytes", UrlValidacion));
            }
        }

        /// <summary>
        /// Writes Codigo when it is not null. The whole cell is set to Tahoma 10 before the range
        /// is collapsed.
        /// </summary>
        public void InsertarCodigoDoc(ref Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Cell celda)
        {
            if (this.Codigo != null)
            {
                Microsoft.Office.Interop.Word.Range oCellRange = celda.Range;
                oCellRange.Font.Name = "Tahoma";
                oCellRange.Font.Size = 10;
                object oCollapseStart = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart;
                // The collapse turns the range into an empty point at the cell's start, so the
                // next assignment inserts text before any existing content instead of replacing
                // it.
                oCellRange.Collapse(ref oCollapseStart);
                oCellRange.Text = this.Codigo;
            }
        }

        public void InsertarUrlValidacion(ref Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Cell celda)
        {
            if (this.UrlValidacion != null)
            {
                Microsoft.Office.Interop.Word.Range oCellRange = celda.Range;
                oCellRange.Font.Name = "Tahoma";
                oCellRange.Font.Size = 10;
                object oCollapseStart = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart;
                oCellRange.Collapse(ref oCollapseStart);
                oCellRange.Text = this.UrlValidacion;
                // The hyperlink is anchored on the same range, with the URL as its address and the
                // range's text as its display text. Sub-address and screen tip are empty.
                doc.Hyperlinks.Add(oCellRange, this.UrlValidacion, "", "", oCellRange.Text, Type.Missing);
            }
        }

        public void InsertarPoblacion(ref Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Cell celda)
        {
            if (this.Poblacion != null)
            {
                Microsoft.Office.Interop.Word.Range oCellRange = celda.Range;
                oCellRange.Font.Name = "Tahoma";
                oCellRange.Font.Size = 10;
                object oCollapseStart = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart;
                oCellRange.Collapse(ref oCollapseStart);
                oCellRange.Text = this.Poblacion;
            }
        }

        public void InsertarCudo(ref Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Cell celda)
        {
            if (this.Cudo != null)
            {
                Microsoft.Office.Interop.Word.Range oCellRange = celda.Range;
                oCellRange.Font.Name = "Tahoma";
                oCellRange.Font.Size = 10;
                object oCollapseStart = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart;
                oCellRange.Collapse(ref oCollapseStart);
                oCellRange.Text = this.Cudo;
            }
        }

        public void InsertarImgQR(ref Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Cell celda)
        {
            // The length check keeps an empty array from producing an empty image file.
            if (this.ImgQR != null && this.ImgQR.Length > 0)
            {
                // Guardamos la imagen en un fichero temporal
                string ficTempPNG = System.IO.Path.GetTempFileName();
                try
                {
                    // GetTempFileName has already created the file, so this overwrites it with the
                    // image bytes, and AddPicture then reads them from disk.
                    System.IO.File.WriteAllBytes(ficTempPNG, ImgQR);

                    Microsoft.Office.Interop.Word.Range oCellRange = celda.Range;
                    oCellRange.Font.Name = "Tahoma";
                    oCellRange.Font.Size = 10;
                    object oCollapseStart = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart;
                    oCellRange.Collapse(ref oCollapseStart);
                    oCellRange.InlineShapes.AddPicture(ficTempPNG);
                }
                finally
                {
                    // The file is removed whether or not AddPicture succeeds.
                    System.IO.File.Delete(ficTempPNG);
                }
            }
        }

        public void InsertarTitulo(ref Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Cell celda, string texto)
        {
            // Unlike the other methods, this one shades the cell, makes it bold and aligns it
            // right. Each read of celda.Range yields its own Range object, so the collapse on one
            // does not carry over to the text assignment that follows.
            celda.Shading.BackgroundPatternColor = (Microsoft.Office.Interop.Word.WdColor)0xB3B3B3;
            celda.Range.Font.Name = "Tahoma";
            celda.Range.Font.Size = 10;
            celda.Range.Font.Bold = 1;
            celda.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphRight;
            object oCollapseStart = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart;
            celda.Range.Collapse(ref oCollapseStart);
            celda.Range.Text = texto;
        }

        /// <summary>
        /// Writes the description in Tahoma 8 with no shading, bold or alignment change, using the
        /// same celda.Range sequence as InsertarTitulo.
        /// </summary>
        public void InsertarDescripcion(ref Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Cell celda, string texto)
        {
            celda.Range.Font.Name = "Tahoma";
            celda.Range.Font.Size = 8;
            object oCollapseStart = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart;
            celda.Range.Collapse(ref oCollapseStart);
            celda.Range.Text = texto;
        }
    }
}
