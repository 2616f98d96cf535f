/*
 * Copies a Word document's property collection into a dictionary once, at construction, so later
 * changes to the document are not seen. Named getters look up fixed "cgs" keys: the string getters
 * return null for a missing or non-string value, and the numeric getters parse that string and
 * return null when parsing fails.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace ZenraVik.Clases
{
    public class PropiedadesDocumento
    {
        private Dictionary<string, object> _propiedades = new Dictionary<string,object>();

        public string Autor
        {
            get { return ObtenPropiedad("cgsAutor"); }
        }

        public string CodigoCatalogo
        {
            get { return ObtenPropiedad("cgsCodigoCatalogo"); }
        }

        public string CodigoExpediente
        {
            get { return ObtenPropiedad("cgsCodigoExpediente"); }
        }

        public int? IDGlobalDoc
        {
            get { return ObtenPropiedadInt("cgsIDGlobalDoc"); }
        }

        public short? IDIdiomaDoc
        {
            get { return ObtenPropiedadShort("cgsIDIdiomaDoc"); }
        }

        public string Idioma
        {
            get { return ObtenPropiedad("cgsIdioma"); }
        }

        public short? IDOrganismo
        {
            get { return ObtenPropiedadShort("cgsIDOrganismo"); }
        }

        public int? NumeroTramite
        {
            get { return ObtenPropiedadInt("cgsNumeroTramite"); }
        }

        public string Plantilla
        {
            get { return ObtenPropiedad("cgsPlantilla"); }
        }

        public string Poblacion
        {
            get { return ObtenPropiedad("cgsPoblacion"); }
        }

        public PropiedadesDocumento(DocumentProperties listaPropiedades)
        {
            // Office collections are 1-based, so the loop runs from 1 to Count inclusive. A
            // repeated property name would make Dictionary.Add throw ArgumentException.
            for (int i = 1; i <= listaPropiedades.Count; i++)
            {
                DocumentProperty prop = listaPropiedades[i];
                _propiedades.Add(prop.Name, prop.Value);
            }
        }

        public string ObtenPropiedad(string prop)
        {
            if (!_propiedades.ContainsKey(prop))
                return null;

            // The "as" cast gives null for non-string values, so a property stored as a number or
            // date reads as null here and also in the numeric getters.
            return _propiedades[prop] as string;
        }

        public int? ObtenPropiedadInt(string prop)
        {
            string _strVal = this.ObtenPropiedad(prop);
            int _intVal = 0;
            // "42" gives 42, while null, "" or "4x" give null.
            if (_strVal == null || !int.TryParse(_strVal, out _intVal))
                return null;

            return _intVal;
        }

        public short? ObtenPropiedadShort(string prop)
        {
            string _strVal = this.ObtenPropiedad(prop);
            short _shortVal = 0;
            // The short range also applies, so "40000" fails to parse and gives null.
            if (_strVal == null || !short.TryParse(_strVal, out _shortVal))
                return null;

            return _shortVal;
        }
    }
}
