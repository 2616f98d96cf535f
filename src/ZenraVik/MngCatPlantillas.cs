/*
 * A template category for display in a property grid. Only the name and description are visible,
 * both read-only. The template, category, theme and icon ids are hidden from the grid.
 */
using System.ComponentModel;
namespace ZenraVik
{
    public class MngCatPlantillas
    {
        [Browsable(false)]
        public int IDPlantilla { get; set; }
        [Browsable(false), DisplayName("IDCat"), Category("General"), ReadOnly(true)]
        public short IDCat { get; set; }
        [Browsable(true), DisplayName("Categoría"), Category("General"), ReadOnly(true)]
        public string Nombre { get; set; }
        [Browsable(true), DisplayName("Descripción"), Category("General"), ReadOnly(true)]
        public string Descripcion { get; set; }
        [Browsable(false), DisplayName("IDTema"), Category("General"), ReadOnly(true)]
        public short IDTema { get; set; }
        [Browsable(false), DisplayName("IDIcono"), Category("General"), ReadOnly(true)]
        public short IDIcono { get; set; }
    }
}
