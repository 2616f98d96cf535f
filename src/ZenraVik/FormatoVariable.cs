/*
 * Kinds of value format a variable can take.
 */
namespace ZenraVik
{
    public enum FormatoVariable
    {
        Caracter,
        Fecha,
        Numero,
        Logico,
        Moneda,
        Hora,
        Opciones
    }
}
