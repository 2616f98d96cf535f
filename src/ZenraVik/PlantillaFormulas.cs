/*
 * Models formulas for templates. MngFormulaBase carries the fields shared by library and template
 * formulas. MngFormulaBiblioteca is a library formula that can be copied into a template, and
 * MngFormulaPlantilla is a template formula placed in a tree of regions. A template formula's full
 * name is its simple NombreVariable prefixed by its ancestors' names joined with dots, e.g.
 * "Factura.Lineas.Importe". Each node also stores the expected parent's simple and full names
 * (RegionParcialDefinida, RegionAbsolutaDefinida). The constructors fill these from a dotted name
 * or a database row, and AñadirHijo, DesacoplarPadre and PropagarRegionHijos keep them in step
 * with the live parent links.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using RENBEREX.Dallara.Combinacion;
namespace ZenraVik
{
    public class MngFormulaBiblioteca : MngFormulaBase
    {
        [Browsable(false)]
        public int IDFormula { get; set; }
        [Browsable(true), DisplayName("Título"), Category("General"), ReadOnly(true)]
        public string Titulo { get; set; }
        [Browsable(true), DisplayName("Formato"), Category("General"), ReadOnly(true)]
        public string Formato { get; set; }
        /// <summary>
        /// The copy's name goes through the three-argument constructor, so a dotted Nombre places
        /// the copy under that region. Titulo and Formato are not carried over.
        /// </summary>
        public MngFormulaPlantilla GenerarFormulaPlantilla(int idPlantilla, short idFormula)
        {
            MngFormulaPlantilla Copia = new MngFormulaPlantilla(idPlantilla,idFormula,this.Nombre);
            Copia.Descripcion = this.Descripcion;
            Copia.TieneError = false;
            Copia.Formula = this.Formula;
            Copia.IDEntorno = this.IDEntorno;
            Copia.TieneError = false;
            return Copia;
        }
        /// <summary>
        /// Library formulas keep the name as plain stored text; template formulas compute theirs
        /// from their tree position.
        /// </summary>
        public override string Nombre { get; set; }
    }

    public class MngFormulaPlantilla : MngFormulaBase, IFormulaValidable, IElementoAñadiblePlantilla, ICampoLogico
    {
        private bool _NoUsada;
        /// <summary>
        /// Computed from the live parent chain each time, not from the stored region strings.
        /// </summary>
        public string NombreCompleto { get { return CalcularNombreRegionAbsolutaActual(); } }
        public MngFormulaPlantilla Padre { get { return _formulaPadre; } }
        public override string Nombre { get { return CalcularNombreRegionAbsolutaActual(); }
                                        // Only renames within the current region: the parent part
                                        // of the given name, as RegionID reports it, must equal
                                        // RegionAbsolutaDefinida, or an exception is thrown.
                                        // Moving a formula to another region has to go through the
                                        // parent links instead.
                                        set
                                        {
                                            RegionID RegActual = new RegionID(value);
                                            if (this.RegionAbsolutaDefinida == RegActual.Padre.NombreCompleto)
                                            {
                                                this.NombreVariable = RegActual.NombreSimple;
                                            }
                                            else
                                            {
                                                throw new Exception("No se puede cambiar el valor de la región mediante esta propiedad.");
                                            }
                                        } }

        /// <summary>
        /// Returns the live child list as a sequence, so later additions or removals show through
        /// to the caller.
        /// </summary>
        public IEnumerable<MngFormulaPlantilla> ObtenHijos() { return _formulaHijos.AsEnumerable<MngFormulaPlantilla>(); }
        public TreeNode Nodo { get; set; }
        [Browsable(false)]
        public short IDFormula { get; set; }
        [Browsable(false)]
        public int IDPlantilla { get; set; }
        [Browsable(false)]
        public bool TieneError { get; set; }
        /// <summary>
        /// Indica que esta fórmula no se ha usado en ningún documento, incluido la plantilla completa.
        /// </summary>
        [Browsable(false)]
        public bool NoUsada { get { return _NoUsada; }
            // Marking the formula unused everywhere also marks it unused in the current document;
            // clearing the per-document flag below clears this one too.
            set
            {
                _NoUsada = value;
                if (value)
                {
                    NoUsadaDocActual = true;
                }
            }
        }
        private bool _NoUsadaDocActual;
        /// <summary>
        /// Indica que esta fórmula no se ha usado en el documento actual.
        /// </summary>
        [Browsable(false)]
        public bool NoUsadaDocActual
        {
            get { return _NoUsadaDocActual; }
            set
            {
                _NoUsadaDocActual = value;
                if (!value)
                {
                    NoUsada = false;
                }
            }
        }
        /// <summary>
        /// Walks up recursively and joins the ancestors' simple names with dots, from root to
        /// parent. A root returns empty, and a direct child of a root returns the root's name.
        /// Example: root "A", child "B", node under B: B's region is "A", so the result is "A.B".
        /// </summary>
        public string CalcularRegionAbsolutaActual()
        {
            if (_formulaPadre == null)
            {
                return string.Empty;
            }
            string PadreRegion = _formulaPadre.CalcularRegionAbsolutaActual();
            if(string.IsNullOrEmpty(PadreRegion))
            {
                return _formulaPadre.NombreVariable;
            }
            return PadreRegion + "." + _formulaPadre.NombreVariable;
        }
        /// <summary>
        /// Appends this node's own name, e.g. region "A.B" and name "X" give "A.B.X"; a root
        /// returns NombreVariable alone.
        /// </summary>
        public string CalcularNombreRegionAbsolutaActual()
        {
            string Region = CalcularRegionAbsolutaActual();
            if (Region.Length > 0)
            {
                return Region + "." + NombreVariable;
            }
            else
            {
                return NombreVariable;
            }
        }

        /// <summary>
        /// Collects problems found while reading a database row, such as a misplaced dot.
        /// </summary>
        private List<String>        _errores = new List<string>();

        /// <summary>
        /// Children in insertion order. Each child's _formulaPadre points back here, and AñadirHijo
        /// is what sets that link.
        /// </summary>
        private List<MngFormulaPlantilla> _formulaHijos = new List<MngFormulaPlantilla>();
        public MngFormulaPlantilla(DataRow rw)
        {
            IDPlantilla = BBDD.Extraer<int>(rw, "IDPlantilla", 0);
            IDEntorno = BBDD.Extraer<short>(rw, "IDEntorno", 0);
            Descripcion = BBDD.Extraer<string>(rw, "Observaciones");
            IDFormula = BBDD.Extraer<short>(rw, "IDFormula", 0);
            Formula = BBDD.Extraer<string>(rw, "Formula");
            TieneError = BBDD.Extraer<bool>(rw, "TieneError", false);
            // Going through the property means true here also sets NoUsadaDocActual to true.
            NoUsada = BBDD.Extraer<bool>(rw, "NoUsada", true);
            _nombreFormula = BBDD.Extraer<string>(rw, "NombreFormula");
            string RegionBDD = BBDD.Extraer<string>(rw, "Region");
            // There are three cases, decided by the last dot. With no dot, the name is used as is
            // and the region comes from the Region column, with the absolute region left null so a
            // later AñadirHijo fills it: "Total" with Region "Lineas" gives parcial "Lineas" and
            // absoluta null. With an inner dot and an empty Region column, the dotted name is
            // parsed through RegionID. Anything else, such as a leading or trailing dot or a dot
            // together with a Region value, records an error, strips the dots and clears the
            // region: ".Total" becomes "Total".
            int PosPunto = _nombreFormula.LastIndexOf('.');
            if(PosPunto < 0)
            {
                NombreVariable = _nombreFormula;
                if(string.IsNullOrEmpty(RegionBDD))
                {
                    RegionAbsolutaDefinida = string.Empty;
                    RegionParcialDefinida = string.Empty;
                }
                else
                {
                    RegionAbsolutaDefinida = null;
                    RegionParcialDefinida = RegionBDD;
                }
            }
            else if(PosPunto > 0 && PosPunto < (_nombreFormula.Length - 1) && string.IsNullOrEmpty(RegionBDD))
            {
                RegionID Reg = new RegionID(_nombreFormula);
                NombreVariable = Reg.NombreSimple;
                RegionAbsolutaDefinida = Reg.Padre.NombreCompleto;
                RegionParcialDefinida = Reg.Padre.NombreSimple;
            }
            else
            {
                _errores.Add("Encontrado [.] en posición no válida");
                NombreVariable = _nombreFormula.Replace(".", "");
                RegionAbsolutaDefinida = string.Empty;
                RegionParcialDefinida = string.Empty;
            }

        }
        /// <summary>
        /// Accepts a child only when its partial region equals this node's simple name. A null
        /// absolute region is filled with this node's full name; any other value must match it
        /// exactly. Example: parent "A.B" and child with parcial "B" and absoluta null: absoluta
        /// becomes "A.B".
        /// </summary>
        public void AñadirHijo(MngFormulaPlantilla hijo)
        {
            if(hijo.RegionParcialDefinida != this.NombreVariable)
            {
                throw new System.Exception("Nodo no compatible.");
            }
            string NombreActual = CalcularNombreRegionAbsolutaActual();
            if(hijo.RegionAbsolutaDefinida == null)
            {
                hijo.RegionAbsolutaDefinida = NombreActual;
            }
            else if (hijo.RegionAbsolutaDefinida != NombreActual)
            {
                throw new System.Exception("Nodo no compatible. No se puede añadir.");
            }
            hijo._formulaPadre = this;
            _formulaHijos.Add(hijo);
        }
        public string NombreVariable
        {
            get { return _nombreVariable; }
            set
            {
                // Setting the current value again is a no-op. A dot is rejected because regions
                // come only from the parent chain. A real change restamps every descendant's
                // stored regions.
                if(_nombreVariable != value)
                {
                    if(value.IndexOf('.') >= 0)
                    {
                        throw new System.Exception("NombreVariable no puede contener regiones");
                    }
                    _nombreVariable = value;
                    PropagarRegionHijos();
                }
            }
        }
        /// <summary>
        /// Depth-first: each child's stored regions are rewritten from the live chain before
        /// recursing. Example: renaming "B" to "C" under root "A" changes child X's absolute region
        /// from "A.B" to "A.C", and X's child from "A.B.X" to "A.C.X".
        /// </summary>
        private void PropagarRegionHijos()
        {
            foreach(MngFormulaPlantilla formHijo in _formulaHijos)
            {
                formHijo.RegionParcialDefinida = _nombreVariable;
                formHijo.RegionAbsolutaDefinida = this.CalcularNombreRegionAbsolutaActual();
                formHijo.PropagarRegionHijos();
            }
        }
        /// <summary>
        /// RegionParcialDefinida is the expected parent's simple name and RegionAbsolutaDefinida
        /// its full dotted name; a null absolute region means it isn't resolved yet.
        /// </summary>
        public string RegionParcialDefinida;
        public string RegionAbsolutaDefinida;
        public bool HayRegion
        {
            get
            {
                // True when either stored region is non-empty, so a root has no region, while an
                // unresolved child with only a partial region still counts as having one.
                return !(string.IsNullOrEmpty(RegionAbsolutaDefinida) && string.IsNullOrEmpty(RegionParcialDefinida));
            }
        }
        private string _nombreFormula;
        private string _nombreVariable;
        /// <summary>
        /// PerteneceRegion is the region this node sits in, and HijosRegionID is the region it
        /// defines for its children; both come from the live chain. A node is a region marker only
        /// while it has children.
        /// </summary>
        public RegionID PerteneceRegion { get { return new RegionID(CalcularRegionAbsolutaActual()); } }
        public RegionID HijosRegionID { get { return new RegionID(CalcularNombreRegionAbsolutaActual()); } }
        public bool EsMarcadorRegion { get { return _formulaHijos.Count > 0; } }
        /// <summary>
        /// Removes this node from its parent and makes it a root, and rewrites the stored regions of
        /// its descendants. Returns the old parent, or null if there was none.
        /// </summary>
        public MngFormulaPlantilla DesacoplarPadre()
        {
            // The stored regions are cleared before propagating, so descendants are restamped with
            // this node as the new root. Example: X under "A.B" with child Y: Y's absolute region
            // changes from "A.B.X" to "X".
            MngFormulaPlantilla OldPadre = _formulaPadre;
            if (OldPadre != null)
            {
                if(OldPadre._formulaHijos.Contains(this))
                {
                    OldPadre._formulaHijos.Remove(this);
                }
                RegionAbsolutaDefinida = string.Empty;
                RegionParcialDefinida = string.Empty;
                _formulaPadre = null;
                PropagarRegionHijos();
            }
            return OldPadre;
        }
        public IEnumerable<MngFormulaPlantilla> DesacoplarHijos()
        {
            // Iterates a snapshot because DesacoplarPadre removes from _formulaHijos during the
            // loop. As a lazy iterator, it detaches a child only when the caller enumerates it, so
            // partial enumeration leaves the remaining children attached.
            foreach(MngFormulaPlantilla HijoViejo in _formulaHijos.ToList())
            {
                if(HijoViejo._formulaPadre == this)
                {
                    HijoViejo.DesacoplarPadre();
                    yield return HijoViejo;
                }
            }
            yield break;
        }
        private MngFormulaPlantilla _formulaPadre;
        /// <summary>
        /// Constructor for a formula not yet stored, marked by IDFormula -1. The region comes from
        /// the optional RegionID, or is empty for a root, and NombreVariable is left unset.
        /// </summary>
        public MngFormulaPlantilla(int idPlantilla, RegionID region = null)
        {
            IDPlantilla = idPlantilla;
            IDFormula = -1;
            _formulaHijos = new List<MngFormulaPlantilla>();
            if(region != null)
            {
                RegionAbsolutaDefinida = region.NombreCompleto;
                RegionParcialDefinida = region.NombreSimple;
            }
            else
            {
                RegionAbsolutaDefinida = string.Empty;
                RegionParcialDefinida = string.Empty;
            }
        }
        /// <summary>
        /// NombreVariable is assigned before the regions, while there are still no children, so
        /// nothing propagates.
        /// </summary>
        public MngFormulaPlantilla(int idPlantilla, short idFormula, string nombreCompleto)
        {
            IDPlantilla = idPlantilla;
            IDFormula = idFormula;
            _formulaHijos = new List<MngFormulaPlantilla>();
            RegionID Reg = new RegionID(nombreCompleto);
            NombreVariable = Reg.NombreSimple;
            RegionAbsolutaDefinida = Reg.Padre.NombreCompleto;
            RegionParcialDefinida = Reg.Padre.NombreSimple;
        }
    }

    /// <summary>
    /// Fields shared by library and template formulas and shown read-only in the grid; Nombre is
    /// abstract because one kind stores it and the other computes it from its tree position.
    /// </summary>
    public abstract class MngFormulaBase
    {
        [Browsable(true), DisplayName("Nombre"), Category("General"), ReadOnly(true)]
        public abstract string Nombre { get; set; }
        [Browsable(true), DisplayName("Entorno"), Category("General"), ReadOnly(true), TypeConverter(typeof(IDEntornoConverter))]
        public short IDEntorno { get; set; }
        [Browsable(true), DisplayName("Descripción"), Category("General"), ReadOnly(true)]
        public string Descripcion { get; set; }
        [Browsable(true), DisplayName("Fórmula"), Category("General"), ReadOnly(true)]
        public string Formula { get; set; }
    }
}
