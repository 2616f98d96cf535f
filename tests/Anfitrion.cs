using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace ZenraVik.Tests
{
    /// <summary>
    /// El complemento cargado como lo carga el anfitrión de Word: el módulo conectado a una ventana con la cinta arriba y
    /// los paneles debajo, contra el sustituto de SQL Server.
    /// </summary>
    class Anfitrion
    {
        public const string Conexion = "Data Source=127.0.0.1,14330;Initial Catalog=ZenraVik;User ID=zenravik;Password=zenravik";
        public readonly Word.ApplicationClass Aplicacion = new Word.ApplicationClass();
        public readonly AddinModule Modulo = new AddinModule();
        public readonly Form Ventana = new Form { Width = 1300, Height = 800 };
        public readonly Panel Cinta = new Panel { Dock = DockStyle.Top, Height = 150 }, Paneles = new Panel { Dock = DockStyle.Fill };

        public Anfitrion()
        {
            Global.ConexionSQL = Conexion;
            Ventana.Controls.Add(Paneles);
            Ventana.Controls.Add(Cinta);
            Modulo.ConnectToHost(Aplicacion, 16, Cinta, Paneles);
            Ventana.Show();
        }

        /// <summary>Abre el documento como lo abre Word: DocumentOpen y luego DocumentChange.</summary>
        public Word.Document Abrir(string ruta)
        {
            var d = Aplicacion.Documents.Open(ruta);
            Modulo.RaiseDocumentOpen(d);
            Modulo.RaiseDocumentChange();
            return d;
        }

        /// <summary>Cierra la ventana y los documentos que quedan abiertos.</summary>
        public void Cerrar()
        {
            Ventana.Close();
            foreach (var d in Aplicacion.Documents.Cast<Word.Document>().ToList()) d.Close();
        }

        /// <summary>Ruta del documento de la plantilla de muestra PLANTEJEMPLO en ese idioma; deja activa la plantilla si no lo está.</summary>
        public static string Plantilla(short idioma)
        {
            Global.PlantillaActiva = Global.PlantillaActiva ?? BBDD.ObtenerPlantillaByCodigo("PLANTEJEMPLO", 1);
            return BBDD.ListarDocsPlantilla().Single(d => d.IDIdiomaDoc == idioma).Ruta;
        }

        /// <summary>Llama a un método no público del objeto, declarado en su clase o en una base.</summary>
        public static object Invocar(object o, string metodo, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;
            var t = o.GetType();
            while (t.GetMethod(metodo, flags) == null) t = t.BaseType;
            try { return t.GetMethod(metodo, flags).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static IEnumerable<Control> Controles(Control c) => c.Controls.Cast<Control>().SelectMany(h => new[] { h }.Concat(Controles(h)));

        /// <summary>Atiende el primer formulario modal que cumpla la condición en cuanto se muestra.</summary>
        public static void AlAbrirse(Func<Form, bool> cual, Action<Form> accion)
        {
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && cual(x));
                if (f == null) return;
                t.Stop();
                accion(f);
            };
            t.Start();
        }

        public static void AlAbrirse<T>(Action<T> accion) where T : Form => AlAbrirse(f => f is T, f => accion((T)f));

        /// <summary>Cierra el siguiente MessageBox y cuenta los mostrados.</summary>
        public static void AceptarMensaje(List<string> mensajes) =>
            AlAbrirse(f => f.GetType().Name == "MessageBoxForm", f => { mensajes.Add(string.Join(" ", Controles(f).Select(c => c.Text)) + f.Text); f.Close(); });
    }
}
