/*
 * Shows a variable as "IDVar: Nombre", e.g. "V12: Importe". Because it derives from
 * ExpandableObjectConverter, the grid can also expand the variable into its own properties;
 * MngVariablePlantilla uses it for its Variable property.
 */
using System;
using System.ComponentModel;
using System.Globalization;
namespace ZenraVik
{
    public class MngVariableConverter : ExpandableObjectConverter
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
            if (destinationType == typeof(string) && value is MngVariable)
            {
                MngVariable Var = value as MngVariable;
                return Var.IDVar + ": " + Var.Nombre;
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
