/*
 * Language entry whose ISO property reads ID as a Windows culture identifier and returns that
 * culture's name.
 */
using System.Globalization;

namespace ZenraVik
{
    class IdiomaItem
    {
        public short ID { get; set; }
        public string Nombre { get; set; }

        public string ISO
        {
            get { return new CultureInfo(ID).Name; }
        }
    }
}
