using System;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

namespace ZenraVik
{
    /// <summary>
    /// Campos MergeField encontrados en un documento
    /// </summary>
    public class CampoMergeField : ICampoMergeField
    {
        public static readonly string Prefijo = "MERGEFIELD";
        public Word.Field Field { get; private set; }
        public Int32 PosicionInicial { get { return this.Field.Result.Start; } }
        public Int32 PosicionFinal { get { return this.Field.Result.End; } }
        public SeccionEnDocumento SeccionEnDoc { get; private set; }
        /// <summary>
        /// El nombre del campo tal cual como aparece en el documento
        /// </summary>
        public String NombreEnDoc { get; private set; } 

        /// <summary>
        /// Indica si el campo dado es un mergefield
        /// </summary>
        /// <param name="field">Campo a mirar</param>
        /// <returns>es mergefild</returns>
        public static Boolean EsMergeField(Word.Field field)
        {
            // The field type must be MergeField and its code must begin with MERGEFIELD.
            if (field.Type != Word.WdFieldType.wdFieldMergeField) {
                return false;
            }
            if (!field.Code.Text.Trim().StartsWith(Prefijo)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// en caso de que el campo sea MergeField crea la representación .NET
        /// </summary>
        /// <param name="field">Campo de Word</param>
        /// <param name="campo">instancia .NET donde se guardará la representación</param>
        /// <returns>verdadero si se ha parseado correctamente</returns>
        public static Boolean TryParse(Word.Field field, SeccionEnDocumento posicion, out CampoMergeField campo)
        {
            campo = null;
            if (field.Type != Word.WdFieldType.wdFieldMergeField) {
                return false;
            }
            if (!field.Code.Text.Trim().StartsWith(Prefijo)) {
                return false;
            }
            campo = new CampoMergeField(field, posicion);
            return true;
        }

        /// <summary>
        /// Errors raised while deleting the Word field are swallowed.
        /// </summary>
        public void Eliminar()
        {
            try {
                this.Field.Delete();
            } catch {}
        }

        public CampoMergeField(Word.Field field, SeccionEnDocumento posicion)
        {
            if (field.Type != Word.WdFieldType.wdFieldMergeField) {
                throw new Exception("No es un campo MergeField");
            }
            this.Field = field;
            this.SeccionEnDoc = posicion;
            var codeStr = field.Code.Text.Trim();
            if (!codeStr.StartsWith(Prefijo)) {
                throw new Exception("No es un campo MergeField");
            }
            // The name runs up to the first switch backslash, or to the end when there is none.
            var end = codeStr.IndexOf("\\");
            if (end < 0) {
                end = codeStr.Length;
            }
            var start = Prefijo.Length;
            codeStr = codeStr.Substring(start, (end - start)).Trim();
            // Quotes are stripped only when more than two characters remain, so a bare "" is kept
            // as it is.
            if (codeStr.Length > 2 && codeStr[0] == '"' && codeStr[codeStr.Length-1] == '"') {
                codeStr = codeStr.Substring(1, codeStr.Length-2);
            }
            this.NombreEnDoc = codeStr;
        }

        // Metodo para actualizar el nombre en el documento
        public void CambiarNombre(String nombreNuevo)
        {
            if (this.NombreEnDoc == nombreNuevo) return;
            // sustituimos el del campo por el nuevo
            var campoEntero = this.Field.Code.Text;
            // Only the first occurrence of the old name after the keyword is replaced.
            var i = campoEntero.IndexOf(this.NombreEnDoc, campoEntero.IndexOf(Prefijo) + Prefijo.Length);
            // copiamos la cadena inicial
            if (i > 0) {
                this.Field.Code.Text = campoEntero.Substring(0, i) + nombreNuevo;
            } else {
                this.Field.Code.Text = nombreNuevo;
            }
            i = i + this.NombreEnDoc.Length;
            if (i < campoEntero.Length) {
                // copiamos el resto
                this.Field.Code.Text = this.Field.Code.Text + campoEntero.Substring(i, campoEntero.Length - i);
            }
            // The field is updated after the code is rewritten so the result shows the new name.
            this.Field.Update();
            this.NombreEnDoc = nombreNuevo;

        }
    }
}
