/*
 * Shows a variable category in a property grid as just its name; MngVariable attaches it to its
 * Categoria property. Any other value or target type is handled by the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
namespace ZenraVik
{
    public class MngCatVariablesConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is MngCatVariables)
            {
                return (value as MngCatVariables).Nombre;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
