using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;

namespace ZenraVik.Tests
{
    public class FormularioTests
    {
        // Runs only the dialog's InitializeComponent: its constructor also reads Global and the database.
        static Form Diseñar(Type tipo)
        {
            var f = (Form)FormatterServices.GetUninitializedObject(tipo);
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(f, null);
            try { tipo.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, null); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            return f;
        }

        // Controls placed by hand must lie inside their container and must not cover one another.
        static void SinSolapes(Control padre)
        {
            var hijos = padre.Controls.Cast<Control>().Where(c => c.Name != "").ToList();
            if (!(padre is FlowLayoutPanel || padre is TabControl))
                foreach (var a in hijos.Where(c => c.Dock == DockStyle.None))
                {
                    Assert.True(padre.ClientRectangle.Contains(a.Bounds), a.Name + " se sale de " + padre.Name);
                    foreach (var b in hijos.Where(c => c != a && c.Dock == DockStyle.None))
                        Assert.False(a.Bounds.IntersectsWith(b.Bounds), a.Name + " pisa a " + b.Name);
                }
            foreach (var h in hijos) SinSolapes(h);
        }

        [Theory]
        [InlineData(typeof(FormAgregarFormulas))]
        [InlineData(typeof(FormAgregarFormulaRegion))]
        [InlineData(typeof(FormAgregarImagen))]
        [InlineData(typeof(FormAgregarEnumerado))]
        [InlineData(typeof(FormAgregarCodigoBarras))]
        [InlineData(typeof(FormAgregarCaja))]
        [InlineData(typeof(FormConfiguracion))]
        public void DialogoSeDiseñaConSusRecursos(Type tipo)
        {
            using (var f = Diseñar(tipo))
            {
                Assert.False(string.IsNullOrEmpty(f.Text));
                SinSolapes(f);
            }
        }
    }
}
