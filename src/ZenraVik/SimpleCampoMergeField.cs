/*
 * A merge field known only by its name, with no Word field behind it.
 */
namespace ZenraVik
{
    public class SimpleCampoMergeField : ICampoMergeField
    {
        public SimpleCampoMergeField(string nombre)
        {
            this.NombreEnDoc = nombre;
        }
        
        public string NombreEnDoc { get; private set; }
    }
}
