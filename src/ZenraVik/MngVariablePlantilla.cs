/*
 * Links a library variable to a template, with order, required flag, usage flags, notes, default
 * value and category, all shown read-only in a property grid. As an element that can be added to a
 * template, it takes its name from the wrapped variable, is never a region marker and belongs to a
 * freshly built default RegionID.
 */
using System.ComponentModel;
using RENBEREX.Dallara.Combinacion;
namespace ZenraVik
{
    public class MngVariablePlantilla : IElementoAñadiblePlantilla, ICampoLogico
    {
        [Browsable(false)]
        public int IDPlantilla { get; set; }
        [Browsable(true), DisplayName("Orden"), Category("General"), ReadOnly(true)]
        public short Orden { get; set; }
        [Browsable(true), DisplayName("Es obligatorio"), Category("General"), ReadOnly(true)]
        public bool EsObligatorio { get; set; }
        private bool _NoUsada;
        [Browsable(true), DisplayName("No usada global"), Category("General"), ReadOnly(true)]
        public bool NoUsada
        {
            get { return _NoUsada; }
            set
            {
                _NoUsada = value;
                if (value)
                {
                    NoUsadaDocActual = true;
                }
            }
        }
        private bool _NoUsadaDocActual;
        [Browsable(true), DisplayName("No usada en documento actual"), Category("General"), ReadOnly(true)]
        public bool NoUsadaDocActual
        {
            get { return _NoUsadaDocActual; }
            set
            {
                _NoUsadaDocActual = value;
                if(!value)
                {
                    NoUsada = false;
                }
            }
        }
        [Browsable(true), DisplayName("Observaciones"), Category("General"), ReadOnly(true)]
        public string Observaciones { get; set; }
        [Browsable(true), DisplayName("Valor por defecto"), Category("General"), ReadOnly(true)]
        public string ValorDefecto { get; set; }
        [Browsable(true), DisplayName("Categoría"), Category("General"), ReadOnly(true), TypeConverter(typeof(MngCatPlantillaConverter))]
        public MngCatPlantillas Categoria { get; set; }
        [Browsable(true), DisplayName("Variable"), Category("General"), ReadOnly(true), TypeConverter(typeof(MngVariableConverter))]
        public MngVariable Variable { get; set; }
        /// <summary>
        /// Reads through Variable, so after the parameterless constructor both Nombre and
        /// NombreCompleto need Variable to be assigned first.
        /// </summary>
        [Browsable(false)]
        public string Nombre { get { return Variable.Nombre; } }
        public MngVariablePlantilla()
        {
            // -1 marks that no template has been assigned yet.
            IDPlantilla = -1;
            Variable = null;
        }
        public MngVariablePlantilla(int IDPlantilla, MngVariable Variable)
        {
            this.IDPlantilla = IDPlantilla;
            this.Variable = Variable;
        }
        public string NombreCompleto
        {
            get
            {
                return Nombre;
            }
        }
        public bool EsMarcadorRegion
        {
            get
            {
                return false;
            }
        }
        public RENBEREX.Dallara.Combinacion.RegionID PerteneceRegion { get { return new RegionID(); } }
    }
}
