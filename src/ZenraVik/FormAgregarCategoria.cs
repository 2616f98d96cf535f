using System;
using System.Windows.Forms;

namespace ZenraVik
{
    /// <summary>
    /// Pide el nombre de una nueva categoría de variables de la plantilla activa y la crea. Antes
    /// de cerrar con OK recarga las categorías y variables de la plantilla, para que el panel las
    /// muestre al refrescarse.
    /// </summary>
    internal partial class FormAgregarCategoria : Form
    {
        public FormAgregarCategoria()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string nombre = txtNombre.Text.Trim();
            if (nombre.Length == 0)
            {
                MessageBox.Show(this, "El nombre de la categoría no puede estar vacío", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtNombre.Focus();
                return;
            }

            // -1 indica que el procedimiento no ha creado la categoría.
            if (BBDD.CrearCatVarPlantilla(nombre) < 0)
            {
                MessageBox.Show(this, "No se ha podido crear la categoría " + nombre, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //recargar categorías y variables de la plantilla
            BBDD.CargarListaVariablesP();

            this.DialogResult = DialogResult.OK;
        }
    }
}
