 /*
  * Represents a region as a dotted path split into sections, where the number of sections is the
  * level. The root has no sections. Child regions append sections to their container's. The parent
  * is built lazily by dropping the last section and is then cached. Delta compares two paths that
  * share a prefix. Equality and hashing both go by the joined full name.
  */
 using System;
 using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace RENBEREX.Dallara.Combinacion
{
    public class RegionID : IEquatable<RegionID>
    {
        private RegionID _padre;
        public string[] Secciones { get; private set; }
        public int Nivel { get { return this.Secciones.Length; } }

        /// <summary>
        /// Crea la región base
        /// </summary>
        public static readonly RegionID RegionRoot = new RegionID();

        public RegionID()
            : this(String.Empty)
        {
            this.Secciones = new string[] { };
        }

        public RegionID(string nombre)
        {
            // "a.b.c" splits into three sections, giving level 3; a null or empty name gives level
            // 0.
            this.Secciones = string.IsNullOrEmpty(nombre) ? new string[] { } : nombre.Split('.');
        }

        public RegionID(string nombre, RegionID regionContenedora) {
            if (regionContenedora == null) {
                throw new ArgumentNullException("regionContenedora");
            }
            if (nombre == null) {
                throw new ArgumentNullException("nombre");
            }
            // The container's sections come first, then the name's own parts: container "a" plus
            // "b.c" gives a.b.c at level 3.
            this.Secciones = regionContenedora.Secciones.Concat(nombre.Split('.')).ToArray();
        }

        public RegionID(IEnumerable<string> regiones)
        {
            this.Secciones = regiones.ToArray();
        }

        public RegionID Padre {
            get {
                if (this.Nivel == 0) {
                    return null;
                }
                // Built once and reused: for a.b.c the parent is a.b, whose own parent is computed
                // in turn when asked.
                if (_padre == null) {
                    _padre = new RegionID(this.Secciones.Take(this.Nivel - 1));
                }
                return _padre;
            }
        }

        public RegionID CrearRegionHijo(string nombreVarLocal) {
            return new RegionID(nombreVarLocal, this);
        }

        /// <summary>
        /// At the root the local name is returned unchanged; otherwise the full name and a dot are
        /// prefixed, so region "a.b" with "x" gives "a.b.x".
        /// </summary>
        public string CrearNombreCompletoVariable(string nombreVarLocal) {
            if (this.Nivel == 0) {
                return nombreVarLocal;
            } else {
                return this.NombreCompleto + "." + nombreVarLocal;
            }
        }

        /// <summary>
        /// Obtiene el nombre de la última sección
        /// </summary>
        public string NombreSimple { get {
            if (this.Nivel == 0) { return string.Empty; }
            return this.Secciones[this.Nivel - 1];
        } }
        public string NombreCompleto { get {
            if (this.Nivel == 0) {
                return string.Empty;
            }
            return string.Join(".", this.Secciones);
        } }

        public override string ToString()
        {
            return this.NombreCompleto;
        }
        /// <summary>
        /// Positions present in both paths must hold the same section, or the result is null.
        /// Positions past the shorter path collect the longer path's sections. For example, this
        /// "a" against "a.b.c" gives CambioNivel 2 and CambioNombre [b, c]. Swapping the two gives
        /// -2 with the same names. "a.x" against "a.y" gives null.
        /// </summary>
        public DeltaRegion Delta(RegionID regCompare) {
            List<string> lista = new List<string>();
            for (int marcador = 0; marcador < this.Nivel || marcador < regCompare.Nivel; marcador++) {
                if (marcador >= this.Nivel || marcador >= regCompare.Nivel) {
                    // Inicio de una region nueva
                    lista.Add(regCompare.Nivel > this.Nivel ? regCompare.Secciones[marcador] : this.Secciones[marcador]);
                    continue;
                }
                   
                if (this.Secciones[marcador] != regCompare.Secciones[marcador]) {
                    return null;
                }
            }
            return new DeltaRegion() { CambioNivel = regCompare.Nivel - this.Nivel, CambioNombre = lista.ToArray() };
        }

        #region IEquatable<RegionID>
        public bool Equals(RegionID other)
        {
            if (other == null) {
                return false; // nunca puede ser igual a null
            }
            if (Object.ReferenceEquals(this, other)) {
                return true;
            }
            // Only the joined text matters, so a region built from the single section "a.b" equals
            // one built from sections "a" and "b".
            return this.NombreCompleto == other.NombreCompleto;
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
            return Equals((RegionID)obj);
        }
        public override int GetHashCode()
        {
            return this.NombreCompleto.GetHashCode();
        }
        /// <summary>
        /// Both operands are cast to object so the null checks do not call this operator again; two
        /// nulls count as equal.
        /// </summary>
        public static bool operator ==(RegionID a, RegionID b)
        {
            if (((object)a) == null) {
                if (((object)b) == null) {
                    return true;
                } else {
                    return false;
                }
            } else {
                return a.Equals(b);
            }
        }
        public static bool operator !=(RegionID a, RegionID b)
        {
            return !(a == b);
        }
        #endregion

    }
}
