/*
 * Enums for the active document kind, panel, page position and merge fields.
 */
using System;
using System.Windows.Forms;
using RENBEREX.Dallara.Combinacion;

namespace ZenraVik
{
    /// <summary>
    /// Ninguno is 1, not 0, so it combines too: Documento|Plantilla is 6.
    /// </summary>
    [Flags]
    public enum TipoDocActivo
    {
        Ninguno = 1,
        Documento = 2,
        Plantilla = 4
    }

    internal enum TipoWordPanel
    {
        Variables,
        Formulas,
        Plantilla
    }

    public enum TipoPosicion
    {
        Cuerpo,
        Cabecera,
        Pie
    }

    public enum TipoCampoMergeField
    {
        Variable,
        TableStart,
        TableEnd,
        /// <summary>
        /// Standard is an alias with the same value as Variable.
        /// </summary>
        Standard = Variable,
    }

    public enum PosicionTituloMergeField
    {
        Ninguno,
        Inicio,
        Final,
    }
}
