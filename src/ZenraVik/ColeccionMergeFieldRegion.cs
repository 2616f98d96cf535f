using System;
using System.Collections.Generic;
using System.Linq;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

namespace ZenraVik
{
    /// <summary>
    /// Contiene los campos MergeField del documento.
    /// Se indica los campos en el documento que tienen una referencia a una región del documento
    /// </summary>
    class ColeccionMergeFieldRegion<T> where T : ICampoMergeField
    {
        /// <summary>
        /// Errores encontrados durante el uso
        /// </summary>
        public List<String> Errores { get; set; }
        /// <summary>
        /// Campos que tienen una referencia a una región
        /// </summary>
        public List<MergeFieldEnRegion<T>> ListaCamposOK { get; set; }
        /// <summary>
        /// Campos MergeField que no tienen ninguna referencia
        /// </summary>
        public List<MergeFieldEnRegion<T>> ListaCamposSinRef { get; set; }
        /// <summary>
        /// Todos los campos encontrados en la plantilla
        /// </summary>
        public List<MergeFieldEnRegion<T>> ListaTodos { get; set; }

        public ColeccionMergeFieldRegion()
        {
            this.Errores = new List<String>();
            this.ListaCamposOK = new List<MergeFieldEnRegion<T>>();
            this.ListaCamposSinRef = new List<MergeFieldEnRegion<T>>();
            this.ListaTodos = new List<MergeFieldEnRegion<T>>();
        }

        /// <summary>
        /// There are incidences when any field lacks a reference or any error was recorded.
        /// </summary>
        public Boolean HayIncidencias { get { return ListaCamposSinRef.Count > 0 || Errores.Count > 0; }} 

        public String GenerarResumenIncidencia() {
            var resumen = String.Empty;
            var sinRef = ListaCamposSinRef.Count;
            var errores = Errores.Count;
            if (sinRef > 0 && errores > 0) {
                // Sin referencia y errores
                resumen = String.Format("Hay {0} campo(s) sin referenciar y {1} errores", sinRef, errores);
            } else if (sinRef > 0) {
                // Sin referencia
                resumen = String.Format("Hay {0} campo(s) sin referenciar", sinRef);
            } else if (errores > 0) {
                // errores
                resumen = String.Format("Hay {0} errores", errores);
            } else {
                resumen = "Ok";
            }
            return resumen;
        }

        /// <summary>
        /// Errors come first, then a single line listing every unreferenced field by full name.
        /// </summary>
        public IEnumerable<String> GenerarListaIncidencias() {
            foreach (var item in this.Errores) {
                yield return item;
            }
            if (ListaCamposSinRef.Count > 0) {
                yield return "No referenciados: " + String.Join(", ", ListaCamposSinRef.Select(c => c.NombreCompleto).ToArray());
            }
        }
    
        /// <summary>
        /// The detail lines are added under the summary only when there are incidences, each on its
        /// own line starting with "-".
        /// </summary>
        public String TextoIncidencia { get {
                var txt = "";
                txt = GenerarResumenIncidencia();
                if (HayIncidencias) {
                    txt += GenerarListaIncidencias().Aggregate(String.Empty, (acc, src) => acc + System.Environment.NewLine + "-" + src);
                }
                return txt;
            } }
    }
}
