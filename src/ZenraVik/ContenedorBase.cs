/*
 * A named container that shows a read-only display name in a property grid and keeps a hidden
 * identifier; the one-argument constructor uses the same text for both.
 */
using System.ComponentModel;
namespace ZenraVik
{
    public class ContenedorBase
    {
        [Browsable(true), DisplayName("Contenedor"), Category("General"), ReadOnly(true)]
        public string Nombre { get; private set; }
        [Browsable(false)]
        public string ID { get; private set; }
        public ContenedorBase(string nombre) : this(nombre, nombre) { }
        public ContenedorBase(string id, string nombre)
        {
            ID = id;
            Nombre = nombre;
        }
    }
}
