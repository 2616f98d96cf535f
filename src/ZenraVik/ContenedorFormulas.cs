/*
 * Formula container whose identifier "Formulas" differs from its accented display name.
 */
namespace ZenraVik
{
    public class ContenedorFormulas : ContenedorBase
    {
        public ContenedorFormulas() : base("Formulas", "Fórmulas") { }
    }
}
