/*
 * Describes a library variable for display in a property grid, with every visible field read-only
 * and IDEnum hidden. The environment id and the category get custom converters, so the grid shows
 * names rather than a bare number or a type name.
 */
using System.ComponentModel;
namespace ZenraVik
{
    public class MngVariable : IFormulaValidable
    {
        [Browsable(true), DisplayName("ID"), Category("General"), ReadOnly(true)]
        public string IDVar { get; set; }
        [Browsable(true), DisplayName("Nombre"), Category("General"), ReadOnly(true)]
        public string Nombre { get; set; }
        [Browsable(true), DisplayName("Titulo"), Category("General"), ReadOnly(true)]
        public string Titulo { get; set; }
        /// <summary>
        /// The grid asks IDEntornoConverter for text, which maps this short to a name in
        /// Global.StrEntorno or to an "invalid" message.
        /// </summary>
        [Browsable(true), DisplayName("Entorno"), Category("General"), ReadOnly(true), TypeConverter(typeof(IDEntornoConverter))]
        public short IDEntorno { get; set; }
        [Browsable(true), DisplayName("Formato"), Category("General"), ReadOnly(true)]
        public FormatoVariable Formato { get; set; }
        /// <summary>
        /// MngCatVariablesConverter makes the grid show only the category's Nombre.
        /// </summary>
        [Browsable(true), DisplayName("Categoría"), Category("General"), ReadOnly(true), TypeConverter(typeof(MngCatVariablesConverter))]
        public MngCatVariables Categoria { get; set; }
        [Browsable(true), DisplayName("Descripción"), Category("General"), ReadOnly(true)]
        public string Descripcion { get; set; }
        [Browsable(true), DisplayName("Longitud"), Category("General"), ReadOnly(true)]
        public int Tamano { get; set; }
        [Browsable(true), DisplayName("Fórmula"), Category("General"), ReadOnly(true)]
        public string Formula { get; set; }
        [Browsable(true), DisplayName("Contiene errores"), Category("General"), ReadOnly(true)]
        public bool TieneError { get; set; }
        [Browsable(false)]
        public int IDEnum { get; set; }
    }
}
