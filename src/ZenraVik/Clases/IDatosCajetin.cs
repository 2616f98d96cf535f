/*
 * Contract for writing each stamp-box value into a Word table cell. The title and description
 * methods also take the text to write.
 */
using Microsoft.Office.Interop.Word;

namespace ZenraVik.Clases
{
    public interface IDatosCajetin
    {
        void InsertarCodigoDoc(ref Document doc, Cell celda);
        void InsertarCudo(ref Document doc, Cell celda);
        void InsertarImgQR(ref Document doc, Cell celda);
        void InsertarPoblacion(ref Document doc, Cell celda);
        void InsertarUrlValidacion(ref Document doc, Cell celda);
        void InsertarTitulo(ref Document doc, Cell celda, string texto);
        void InsertarDescripcion(ref Document doc, Cell celda, string texto);
    }
}
