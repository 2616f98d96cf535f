/*
 * Type converter that keeps a MngCatPlantillas value expandable in a property grid and shows its
 * Nombre as the collapsed text.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ZenraVik
{
    public class MngCatPlantillaConverter : ExpandableObjectConverter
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
            // Only MngCatPlantillas values become their Nombre; other values and other target
            // types go to the expandable base converter.
            if (destinationType == typeof(string) && value is MngCatPlantillas)
            {
                return (value as MngCatPlantillas).Nombre;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
