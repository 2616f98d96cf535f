using System.Windows.Forms;

namespace ZenraVik
{
    /// <summary>
    /// Contenedor especializado en fórmulas o campos que quedaron sin región de inserción
    /// en la plantilla
    /// </summary>
    /// <remarks>Heredado de <see cref="ContenedorBase"/></remarks>
    class ContenedorCamposHuerfanos : ContenedorBase
    {

        /// <summary>
        /// Groups the formulas left without an insertion region under the fixed name "Campos
        /// huérfanos".
        /// </summary>
        public ContenedorCamposHuerfanos() : base("Campos huérfanos")
        {
        }
    }
}
