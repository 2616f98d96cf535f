namespace ZenraVik
{
    /// <summary>
    /// Elemento de combo con una etiqueta visible, un valor asociado y, opcionalmente, el índice de
    /// su imagen en la lista de imágenes del combo.
    /// </summary>
    public class ComboBoxItem<T>
    {
        public string Etiqueta { get; private set; }
        public T Valor { get; private set; }
        public int ImageIndex { get; private set; }

        public ComboBoxItem(string etiqueta, T valor)
        {
            Etiqueta = etiqueta;
            Valor = valor;
            ImageIndex = -1;
        }

        public ComboBoxItem(string etiqueta, int imageIndex)
        {
            Etiqueta = etiqueta;
            ImageIndex = imageIndex;
        }

        /// <summary>
        /// El combo muestra (y devuelve en Text) la etiqueta.
        /// </summary>
        public override string ToString()
        {
            return Etiqueta;
        }
    }
}
