using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenraVik
{
    /// <remarks>
    /// Esta clase se encarga de contener todas las formulas en una plantilla.
    /// Recordar que una plantilla se inserta una sola vez, pero puede servir para varias generaciones de
    /// documentos
    /// </remarks>
    public class ColeccionFormulasPlantilla : IEnumerable<MngFormulaPlantilla>
    {
        /// <summary>
        /// Holds every formula of the template in one flat list, root formulas and region children
        /// alike; the parent and child links are kept on the formulas themselves.
        /// </summary>
        private List<MngFormulaPlantilla> _listaFormulasP = new List<MngFormulaPlantilla>();
        private List<MngFormulaPlantilla> _listaFormulasPError = new List<MngFormulaPlantilla>();

        public ColeccionFormulasPlantilla()
        {
        }

        public void Clear()
        {
            // Only the main list is emptied.
            _listaFormulasP.Clear();
        }

        public IEnumerator<MngFormulaPlantilla> GetEnumerator()
        {
            return _listaFormulasP.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _listaFormulasP.GetEnumerator();
        }

        /// <summary>
        /// A formula with a region looks for its parent among the formulas already added, so a
        /// parent must be added before its children to get linked.
        /// </summary>
        public void Add(MngFormulaPlantilla formula)
        {
            if (!formula.HayRegion)
            {
                _listaFormulasP.Add(formula);
            }
            else
            {
                MngFormulaPlantilla padre = null;
                // An absolute region is matched against each formula's current absolute region.
                // Otherwise the partial region is matched against variable names. Both comparisons
                // ignore case, and only the first match becomes the parent.
                if (formula.RegionAbsolutaDefinida != null)
                    padre = _listaFormulasP.FirstOrDefault((f2) => f2.CalcularRegionAbsolutaActual().Equals(formula.RegionAbsolutaDefinida, StringComparison.CurrentCultureIgnoreCase));
                else
                    padre = _listaFormulasP.FirstOrDefault((f2) => f2.NombreVariable.Equals(formula.RegionParcialDefinida, StringComparison.CurrentCultureIgnoreCase));
                if (padre != null)
                {
                    padre.AñadirHijo(formula);
                }

                // The formula is kept even when no parent was found. It then stays unlinked and
                // can later be listed by ListarHuerfanos.
                _listaFormulasP.Add(formula);
            }
        }

        /// <summary>Genera y retorna un nombre de formula único</summary>
        /// <remarks>Recibe un nombre propuesto, y si ya existe, le añade a este mismo el separador
        /// y un numero secuencial para lograr un nombre único</remarks>
        /// <returns>El nombre propuesto si no existe ya, o este seguido del separador y un número secuencial</returns>
        public string GenerarNombreUnicoFormula(string NombrePropuesto, string separador)
		{
			int numeroSecuencial = 1;
			string plusAnnadido = separador + numeroSecuencial;
			// Invalid characters are filtered out before the length limit is applied, so the 50
			// characters count only valid ones.
			NombrePropuesto = ZenraVik.Global.FiltrarCaracteresNoValidosFormula(NombrePropuesto);
            int maximoPermitido = 50;
			if (NombrePropuesto.Length > maximoPermitido)
			{
				NombrePropuesto = NombrePropuesto.Substring(0, maximoPermitido);
			}
			if (!ExisteNombreFormula(NombrePropuesto))
            {
				return NombrePropuesto;
			}

            // Reserves room for the separator plus two digits. With "_" the base is cut to 47
            // characters, so "_99" still fits within 50.
            int longitudSufijo = separador.Length + 2;
            if (NombrePropuesto.Length > (maximoPermitido - longitudSufijo))
            {
                NombrePropuesto = NombrePropuesto.Substring(0, (maximoPermitido - longitudSufijo));
            }
			/// si ya existe un padron con ese nombre, entonces vamos viendo si hay nombres
			/// para el mismo nombre, pero ya con numero de secuencia, y debemos escoger el máximo
			/// numero de secuencia, para hacerlo más único que los demás
			for (int i = 0; i < this._listaFormulasP.Count; i++)
            {
                string nombreCompletoExistente = this._listaFormulasP[i].Nombre;
                // If formulas named Total, Total_1 and Total_4 exist, the highest suffix wins and
                // the result is Total_5. Suffixes that are not numeric are ignored.
                if (nombreCompletoExistente.StartsWith(NombrePropuesto + separador,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    string numeroSecuencialxloposible = nombreCompletoExistente.Substring(NombrePropuesto.Length + separador.Length, nombreCompletoExistente.Length - NombrePropuesto.Length - separador.Length);
                    int numSec = 0;
                    if (Int32.TryParse(numeroSecuencialxloposible, out numSec))
                    {
                        if (numSec >= numeroSecuencial)
                        {
                            numeroSecuencial = numSec + 1;
                            plusAnnadido = separador + numeroSecuencial;
                            // When the suffix grows past the reserved room, a base too long for it is
                            // shortened further and the scan starts over from the first formula.
                            if (longitudSufijo < plusAnnadido.Length)
                            {
                                longitudSufijo = plusAnnadido.Length;
                                NombrePropuesto = NombrePropuesto.Substring(0, Math.Min(NombrePropuesto.Length, maximoPermitido - longitudSufijo));
                                i = -1;
                            }
                        }
                    }
                }
            }
			// When no numbered name exists yet, the suffix is the separator followed by 1.
			return NombrePropuesto + plusAnnadido;
		}

        public bool ExisteNombreFormula(string NombreCompleto)
        {
            return this._listaFormulasP.Exists((f) => f.NombreCompleto.Equals(NombreCompleto, StringComparison.InvariantCultureIgnoreCase));
        }

		/// <summary>
		/// Determina si hay colisión entre los nombres que llegan y los ya registrados, omitiendo
		/// la verificación entre los parámetros que llegan
		/// </summary>
		public bool HayColisionNombresFormula(IEnumerable<String> listaNombreCompleto)
		{
		    // Names in the incoming list are not compared with each other. An empty list gives
		    // false.
		    return listaNombreCompleto.Any((nc) => ExisteNombreFormula(nc));
		}

        public MngFormulaPlantilla Obten(short idFormula)
        {
            // Returns null when no formula has that id.
            return _listaFormulasP.Find((x) => x.IDFormula == idFormula);
        }

        /// <summary>Retorna las fórmulas que no dependen de ninguna región</summary>
        public IEnumerable<MngFormulaPlantilla> ListarRaiz()
        {
            return _listaFormulasP.Where((f) => !f.HayRegion);
    }

        /// <summary>A fines de la generación, una fórmula puede ser huérfana, 
        /// indicando que dependía de otra, pero esta no existió</summary>
        public IEnumerable<MngFormulaPlantilla> ListarHuerfanos()
        {
            // A formula is an orphan when its region level is above zero and no formula in the
            // collection has a HijosRegionID equal to its PerteneceRegion.
            return _listaFormulasP.Where((f) => (f.PerteneceRegion.Nivel > 0) && _listaFormulasP.All((f2) => f2.HijosRegionID != f.PerteneceRegion));
        }

        /// <summary>Remueve una fórmula específica en la colección</summary>
        public void Remove(MngFormulaPlantilla formula, bool recursivo)
        {
            // Without recursion, the children are detached but stay in the collection as separate
            // formulas.
            if (!recursivo)
            {
                formula.DesacoplarPadre();
                formula.DesacoplarHijos();

                _listaFormulasP.Remove(formula);
            }
            else 
            {
                var cola = new Queue<MngFormulaPlantilla>();
                cola.Enqueue(formula);

                while (cola.Count > 0)
                {
                    var f = cola.Dequeue();

                    // Children are queued before the node goes through the non-recursive removal,
                    // so they are read while it still lists them. The walk goes breadth-first, one
                    // level at a time.
                    foreach(var hijo in f.ObtenHijos())
                        cola.Enqueue(hijo);

                    Remove(f, false);
                }
            }
        }
    }

}
