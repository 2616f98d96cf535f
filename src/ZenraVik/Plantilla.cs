/*
 * Plain data holder made only of auto-properties, with no logic or validation.
 */
namespace ZenraVik
{
    public class Plantilla
    {
        public int ID { get; set; }
        public string Codigo { get; set; }
        public short IDIdiomaDoc { get; set; }
        public string txIdioma { get; set; }
        public short Entorno { get; set; }
        public string Anotaciones { get; set; }
    }
}
