using RENBEREX.Dallara.Combinacion;
using System;
using System.ComponentModel;

namespace ZenraVik
{
    /// <summary>
    /// Ties a merge field to the region it belongs to and its name inside that region.
    /// </summary>
    class MergeFieldEnRegion<T> : ICampoLogico where T : ICampoMergeField
    {
        public string NombreEnDoc { get { return this.CampoData.NombreEnDoc; } }
        public T CampoData { get; set; }
        /// <summary>
        /// Indica a que región del documento pertenece
        /// </summary>
        public RegionID PerteneceRegion { get; set; }

        public Boolean EsMarcadorRegion { get { return this.Tipo == TipoCampoMergeField.TableEnd || this.Tipo == TipoCampoMergeField.TableStart; } }
      
        /// <summary>
        /// Nombre de la variable en el ámbito de la región a la que pertenece
        /// Desde aquí se se genera su nombre completo redondo
        /// </summary>
        public string NombreVar { get; set; }

        /// <summary>
        /// Nombre con el que se presentará este campo en los fontextos en los que se use
        /// </summary>
        [Browsable(true), DisplayName("Nombre campo mergefield")]
        [System.ComponentModel.Category("General"), ReadOnly(true)]
        public string NombreCampo { get { return this.NombreVar; } }
        
        /// <summary>
        /// El nombre completo en el contexto de la región. 
        /// Se calcula con el método de RegionID.CrearNombreCompletoVariable
        /// </summary>
        public string NombreCompleto { get { 
                // The full name is the region path plus NombreVar, for example region "A.B" and
                // "x" give "A.B.x".
                return this.PerteneceRegion.CrearNombreCompletoVariable(NombreVar);
            } }

        public MergeFieldEnRegion(T campoData, string nombreVar, RegionID regionid)
        {
            this.CampoData = campoData;
            this.PerteneceRegion = regionid;
            this.NombreVar = nombreVar;
        }

        /// <summary>
        /// Names starting TableStart: or TableEnd:, in any case, mark region bounds; the rest are
        /// variables.
        /// </summary>
        public TipoCampoMergeField Tipo
        {
            get
            {
                if (this.NombreEnDoc.StartsWith("TableStart:", StringComparison.InvariantCultureIgnoreCase)) {
                    return TipoCampoMergeField.TableStart;
                }
                if (this.NombreEnDoc.StartsWith("TableEnd:", StringComparison.InvariantCultureIgnoreCase)) {
                    return TipoCampoMergeField.TableEnd;
                }
                return TipoCampoMergeField.Variable;
            }
        }
    }
}
