using RENBEREX.Dallara.Combinacion;

namespace ZenraVik
{
    /// <summary>
    /// Implemented by formula elements that can report whether they are in error.
    /// </summary>
    public interface IFormulaValidable
    {
        bool TieneError { get; }
    }

    /// <summary>
    /// Interfaz que deben implementar todos los elementos de los paneles que se puedan añadir a la plantilla
    /// </summary>
    public interface IElementoAñadiblePlantilla
    {
        /// <summary>
        /// Indica si al elemento es nuevo
        /// </summary>
        /// <returns>TRUE si no se ha usado el elemento en la plantilla</returns>
        bool NoUsada { get; }
        /// <summary>
        /// Indica si al elemento es nuevo para el documento actual
        /// </summary>
        /// <returns>TRUE si no se ha usado el elemento en el documento actual</returns>
        bool NoUsadaDocActual { get; }
    }

    /// <summary>
    /// A logical field identified by its full name. It may mark the bounds of a region or belong to
    /// one.
    /// </summary>
    public interface ICampoLogico
    {
        string NombreCompleto { get; }
        bool EsMarcadorRegion { get; }
        RegionID PerteneceRegion { get; }
    }

    /// <summary>
    /// Gives the name under which the field appears inside the Word document.
    /// </summary>
    public interface ICampoMergeField
    {
        string NombreEnDoc { get; }
    }
}
