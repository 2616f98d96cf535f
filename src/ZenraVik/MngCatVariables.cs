/*
 * Variable category with a hidden numeric id and a visible, read-only name.
 */
using System.ComponentModel;
namespace ZenraVik
{
    public class MngCatVariables
    {
        [Browsable(false)]
        public short ID { get; set; }
        [Browsable(true), DisplayName("Categoría"), Category("General"), ReadOnly(true)]
        public string Nombre { get; set; }
    }
}
