/*
 * Variable container whose identifier and display name are both "Variables".
 */
namespace ZenraVik
{
    public class ContenedorVariables : ContenedorBase
    {
        public ContenedorVariables() : base("Variables") { }
    }
}
