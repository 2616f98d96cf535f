using System;
using System.Windows.Forms;

namespace ZenraVik
{
    /// <summary>
    /// Edita el servidor, la base de datos y las credenciales de la conexión SQL recibida. Los
    /// cambios se escriben en esa misma definición sólo al aceptar.
    /// </summary>
    internal partial class FormSelectDatabase : Form
    {
        private readonly DefConexionSQL _conexion;

        public FormSelectDatabase(DefConexionSQL conexion)
        {
            InitializeComponent();

            _conexion = conexion;
            txtServidor.Text = conexion.ServerName;
            txtBaseDatos.Text = conexion.DatabaseName;
            // Con seguridad integrada no hay usuario SQL que mostrar.
            txtUsuario.Text = conexion.SeguridadIntegrada ? "" : conexion.UserName;
            txtContraseña.Text = conexion.Password;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            _conexion.ServerName = txtServidor.Text.Trim();
            _conexion.DatabaseName = txtBaseDatos.Text.Trim();
            _conexion.UserName = txtUsuario.Text.Trim();
            _conexion.Password = txtContraseña.Text;
        }
    }
}
