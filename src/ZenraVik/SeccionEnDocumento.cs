/*
 * Identifies where a merge field lies in a Word document: the section index, plus whether it is in
 * the body, a header or a footer, and which header or footer. The three factory methods fill these
 * values. Equality compares all three values, and the hash is built from the same three.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace ZenraVik
{
    /// <summary>
    /// Representa la posición en el documento de un MergeField
    /// </summary>
    public class SeccionEnDocumento
    {
        /// <summary>
        /// numero de sección a la que pertenece
        /// </summary>
        public Int32 IndexSeccion { get; private set; }
        /// <summary>
        /// en caso de pertenecer a cabecera o pie de página, representa el número de esa cabecera o pie
        /// </summary>
        public Word.WdHeaderFooterIndex IndexHeaderFooter { get; private set; }
        /// <summary>
        /// Indica el tipo de la posición
        /// </summary>
        public TipoPosicion Tipo { get; private set; }

        public static SeccionEnDocumento DefinirCuerpo(Int32 indexSeccion)
        {
            // For the body, IndexHeaderFooter keeps its default value, so two body positions of
            // the same section compare equal.
            return new SeccionEnDocumento() { Tipo = TipoPosicion.Cuerpo, IndexSeccion = indexSeccion };
        }

        public static SeccionEnDocumento DefinirCabecera(Int32 indexSeccion, Word.WdHeaderFooterIndex indexHeaderFooter)
        {
            return new SeccionEnDocumento() { Tipo = TipoPosicion.Cabecera, IndexSeccion = indexSeccion, IndexHeaderFooter = indexHeaderFooter };
        }

        public static SeccionEnDocumento DefinirPie(Int32 indexSeccion, Word.WdHeaderFooterIndex indexHeaderFooter)
        {
            return new SeccionEnDocumento() { Tipo = TipoPosicion.Pie, IndexSeccion = indexSeccion, IndexHeaderFooter = indexHeaderFooter };
        }

        #region Igualdad

        public bool Equals(SeccionEnDocumento other)
        {
            if (other == null) {
                return false; // nunca puede ser igual a null
            }
            if (Object.ReferenceEquals(this, other)) {
                return true;
            }
            // Two positions are equal only when type, section and header/footer index all match.
            return this.Tipo == other.Tipo && this.IndexSeccion == other.IndexSeccion && this.IndexHeaderFooter == other.IndexHeaderFooter;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }
            if (Object.ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            return this.Equals((SeccionEnDocumento)obj);
        }

        public override int GetHashCode()
        {
            var h1 = this.Tipo.GetHashCode();
            var h2 = this.IndexHeaderFooter.GetHashCode();
            var h3 = this.IndexSeccion.GetHashCode();
            // The hash sums the three parts, so equal positions always produce equal hashes, as
            // Equals requires.
            return h1 + h2 + h3;
        }

        /// <summary>
        /// Casting to object keeps the null checks from calling this operator again; two nulls are
        /// equal.
        /// </summary>
        public static bool operator ==(SeccionEnDocumento r1, SeccionEnDocumento r2)
        {
            if (((object)r1) == null) {
                if (((object)r2) == null) {
                    return true;
                } else {
                    return false;
                }
            } else {
                return r1.Equals(r2);
            }
        }

        public static bool operator !=(SeccionEnDocumento r1, SeccionEnDocumento r2)
        {
            return !(r1 == r2);
        }
        #endregion

    }
}
