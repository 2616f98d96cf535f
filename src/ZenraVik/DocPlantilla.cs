/*
 * Holds one template document row read from a DataRow. The constructor casts each column directly,
 * so a missing column, a DBNull or a mismatched type is rethrown as a plain exception carrying the
 * template id and the original message.
 */
using System.Data;
namespace ZenraVik
{
    public class DocPlantilla
    {
        public int IDPlantilla { get; set; }
        public short IDIdiomaDoc { get; set; }
        public string IdiomaDoc { get; set; }
        public string Documento { get; set; }
        public string Ruta { get; set; }
        public bool EstaBloqueado { get; set; }
        public DocPlantilla(int idPlantilla, DataRow rw)
        {
            try
            {
                IDPlantilla = idPlantilla;
                IDIdiomaDoc = (short)rw["IDIdiomaDoc"];
                IdiomaDoc = (string)rw["IdiomaDoc"];
                Documento = (string)rw["Documento"];
                Ruta = (string)rw["Ruta"];
                // Any non-zero integer in the column counts as locked.
                EstaBloqueado = ((int)rw["EstaBloqueado"]) != 0;
            }
            catch (System.Exception e)
            {
                throw new System.Exception(string.Format("Error al crear DocPlantilla {0}: ", idPlantilla) + e.Message);
            }
        }
    }
}
