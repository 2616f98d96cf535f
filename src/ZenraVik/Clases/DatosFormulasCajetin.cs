using System.Collections.Generic;
using System.Globalization;
using Microsoft.Office.Interop.Word;
using RENBEREX.Dallara.Combinacion;

namespace ZenraVik.Clases
{
    /// <summary>
    /// Cajetín de una plantilla: en lugar de los textos del documento, cada celda recibe un campo de
    /// combinación de una fórmula nueva de la plantilla (código, población, CUDO, URL de validación e
    /// imagen QR). Las fórmulas se evalúan al generar cada documento a partir de sus datos.
    /// </summary>
    public class DatosFormulasCajetin : List<MngFormulaPlantilla>, IDatosCajetin
    {
        private const int Codigo = 0, Poblacion = 1, Cudo = 2, UrlValidacion = 3, ImgQR = 4;
        private static readonly string[] Sufijos = { "Codigo", "Poblacion", "Cudo", "UrlValidacion", "ImgQR" };
        // La imagen QR se compone en GenerarFinal a partir de la URL de validación.
        private static readonly string[] Formulas = {
            "DocActual.CodigoCat", "DocActual.Poblacion", "DocActual.Cudo",
            "DocTramiteDAL(DocActual.IDTramite, DocActual.IDNum).UrlValidacion", null };

        public short IDIdiomaDoc { get; private set; }

        /// <summary>
        /// Las fórmulas se crean sin guardar (IDFormula -1) y sin región.
        /// </summary>
        public DatosFormulasCajetin(Plantilla plantilla)
        {
            IDIdiomaDoc = plantilla.IDIdiomaDoc;
            foreach (string formula in Formulas)
            {
                Add(new MngFormulaPlantilla(plantilla.ID, null)
                {
                    Formula = formula,
                    IDEntorno = plantilla.Entorno,
                    Descripcion = FormAgregarCaja_Resources.Fórmula_generada_automáticamente_para_el_cajetín
                });
            }
        }

        /// <summary>
        /// Devuelve los nombres de las fórmulas para el prefijo dado y se los asigna. Los caracteres
        /// no válidos del prefijo se cambian por '_', como en el resto de fórmulas generadas.
        /// </summary>
        public string[] GenerarNombresFormula(string prefijo)
        {
            prefijo = Global.FiltrarCaracteresNoValidosFormula(prefijo ?? "");
            string[] nombres = new string[Count];
            for (int i = 0; i < Count; i++)
            {
                nombres[i] = prefijo + Sufijos[i];
                this[i].NombreVariable = nombres[i];
            }
            return nombres;
        }

        /// <summary>
        /// Completa la fórmula de la imagen QR con la de la URL de validación. Los idiomas no se
        /// usan: los textos de cada idioma los pone el propio documento generado.
        /// </summary>
        public void GenerarFinal(CultureInfo[] listaIdiomas)
        {
            this[ImgQR].Formula = string.Format("CodigoBarrasQR({0}).Imagen(20,20,3)", this[UrlValidacion].Formula);
        }

        /// <summary>
        /// Inserta al principio de la celda el campo de combinación de la fórmula indicada.
        /// </summary>
        private void InsertarCampo(Document doc, Cell celda, int indice)
        {
            Range oCellRange = celda.Range;
            oCellRange.Font.Name = "Tahoma";
            oCellRange.Font.Size = 10;
            object oCollapseStart = WdCollapseDirection.wdCollapseStart;
            oCellRange.Collapse(ref oCollapseStart);
            doc.Fields.Add(oCellRange, WdFieldType.wdFieldMergeField, this[indice].Nombre, true);
        }

        public void InsertarCodigoDoc(ref Document doc, Cell celda) { InsertarCampo(doc, celda, Codigo); }

        public void InsertarPoblacion(ref Document doc, Cell celda) { InsertarCampo(doc, celda, Poblacion); }

        public void InsertarCudo(ref Document doc, Cell celda) { InsertarCampo(doc, celda, Cudo); }

        public void InsertarUrlValidacion(ref Document doc, Cell celda) { InsertarCampo(doc, celda, UrlValidacion); }

        public void InsertarImgQR(ref Document doc, Cell celda) { InsertarCampo(doc, celda, ImgQR); }

        public void InsertarTitulo(ref Document doc, Cell celda, string texto)
        {
            // Igual que en DatosTextosCajetin: fondo gris, Tahoma 10 en negrita, alineado a la derecha.
            celda.Shading.BackgroundPatternColor = (WdColor)0xB3B3B3;
            celda.Range.Font.Name = "Tahoma";
            celda.Range.Font.Size = 10;
            celda.Range.Font.Bold = 1;
            celda.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
            object oCollapseStart = WdCollapseDirection.wdCollapseStart;
            celda.Range.Collapse(ref oCollapseStart);
            celda.Range.Text = texto;
        }

        public void InsertarDescripcion(ref Document doc, Cell celda, string texto)
        {
            celda.Range.Font.Name = "Tahoma";
            celda.Range.Font.Size = 8;
            object oCollapseStart = WdCollapseDirection.wdCollapseStart;
            celda.Range.Collapse(ref oCollapseStart);
            celda.Range.Text = texto;
        }
    }
}
