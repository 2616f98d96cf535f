using System.Reflection;
using System.Windows.Forms;

namespace ZenraVik
{
    /// <summary>
    /// Ventana "Acerca de": nombre y versión del complemento, leídos del propio ensamblado.
    /// </summary>
    internal partial class FormAcercaDe : Form
    {
        public FormAcercaDe()
        {
            InitializeComponent();

            Assembly ensamblado = typeof(FormAcercaDe).Assembly;
            var producto = ensamblado.GetCustomAttribute<AssemblyProductAttribute>();
            lblProducto.Text = producto != null ? producto.Product : ensamblado.GetName().Name;
            lblVersion.Text = "Versión " + ensamblado.GetName().Version.ToString();
            this.Text = "Acerca de " + lblProducto.Text;
        }
    }
}
