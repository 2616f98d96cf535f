/*
 * Dictionary of texts keyed by language code. Its indexer lowercases the code on both read and
 * write. On read, a missing code falls back to the es entry and then to "??". Clonar builds a
 * separate dictionary holding the same pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenraVik
{
    [ClassInterface(ClassInterfaceType.None)]
    class ListaTextosCajetin:Dictionary<string,string>
    {
        public ListaTextosCajetin():base(4) {  }

        /// <summary>
        /// En idioma usamos los códigos de cultura de Windows: es, ca-ES, en, sv...
        /// </summary>
        public new string this[string idioma]
        {
            get
            {
                // A null language code throws here, while "EN" and "en" read the same entry; code
                // that holds this object as a plain Dictionary uses the base indexer and gets
                // neither rule.
                idioma = idioma.ToLower();
                if (this.ContainsKey(idioma))
                {
                    return base[idioma];
                }
                else if (this.ContainsKey("es"))
                {
                    return base["es"];
                }
                else
                {
                    return "??";
                }
            }
            set
            {
                idioma = idioma.ToLower();
                if (this.ContainsKey(idioma))
                {
                    base[idioma] = value;
                }
                else
                {
                    this.Add(idioma, value);
                }
            }
        }

        public ListaTextosCajetin Clonar()
        {
            ListaTextosCajetin copia = new ListaTextosCajetin();
            foreach(KeyValuePair<string, string> kvp in this)
            {
                // Copies go through the lowercasing indexer, so a mixed-case key added with the
                // inherited Add arrives lowercased in the copy.
                copia[kvp.Key] = kvp.Value;
            }
            return copia;
        }
    }
}
