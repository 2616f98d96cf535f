/*
 * Property-grid converter that shows an environment id as its name by indexing Global.StrEntorno;
 * every other conversion goes to the base TypeConverter.
 */
using ZenraVik.Clases;
using System;
using System.ComponentModel;
using System.Globalization;
namespace ZenraVik
{
    public class IDEntornoConverter
        : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                try
                {
                    // Unboxing needs a boxed short exactly; a boxed int, for instance, throws here
                    // and the catch reports the value as invalid.
                    short idEntorno = (short)value;
                    // An id at or past the array length, e.g. 5 when there are four names, gives
                    // the formatted "not valid" message instead of throwing. A negative id fails
                    // on indexing and falls to the catch.
                    if (ZenraVik.Global.StrEntorno.Length > idEntorno)
                    {
                        return ZenraVik.Global.StrEntorno[idEntorno];
                    }
                    else
                    {
                        return string.Format(IDEntornoConverter_Resources.Identificador_de_entorno_0_no_valido, idEntorno);
                    }
                }
                catch
                {
                    return string.Format(IDEntornoConverter_Resources.Valor_de_entorno_no_valido_0, value.ToString());
                }
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
