using System;
using System.Windows.Forms;

namespace ZenraVik
{
    partial class WordPanelVariables : WordPanel
    {
        public WordPanelVariables()
        {
            InitializeComponent();
        }
        protected override void DoCargarDatos()
        {
            // Como en el panel de fórmulas: se vacía el árbol y se cuelgan las variables de la
            // biblioteca de los nodos de entorno, agrupadas por su categoría.
            vtDallara.Nodes.Clear();
            ArbolCargarNodosEntorno();
            CargarVariablesBVT();
        }
        private void CargarVariablesBVT()
        {
            foreach (MngVariable variable in Global.ListaVariables)
            {
                string clave = "E" + variable.IDEntorno.ToString();
                // Una variable cuyo entorno no tiene nodo se queda fuera del árbol.
                if (!vtDallara.Nodes.ContainsKey(clave))
                    continue;

                TreeNode tnPadre = vtDallara.Nodes[clave];
                if (variable.Categoria != null)
                {
                    // Nodo de categoría con clave "C" + ID bajo el entorno, creado con la primera
                    // variable que la usa.
                    string claveCat = "C" + variable.Categoria.ID.ToString();
                    if (!tnPadre.Nodes.ContainsKey(claveCat))
                    {
                        TreeNode tnCat = tnPadre.Nodes.Add(claveCat, variable.Categoria.Nombre);
                        tnCat.Tag = variable.Categoria;
                        tnCat.ImageIndex = 16;
                        tnCat.SelectedImageIndex = 16;
                    }
                    tnPadre = tnPadre.Nodes[claveCat];
                }

                TreeNode tn = CrearNodoVariable(tnPadre, variable, true);
                tn.ContextMenuStrip = ctxMnVariablesB;
            }
        }
        private void ctxMnVariablesB_Añadir_Click(object sender, EventArgs e)
        {
            // Un nodo de entorno o de categoría no tiene una variable en Tag y no añade nada.
            Accion_AñadirVariableDesdeBiblioteca(vtDallara.SelectedNode.Tag as MngVariable);
        }
        private void Accion_AñadirVariableDesdeBiblioteca(MngVariable variable)
        {
            if (variable == null) return;
            // Se enlaza a la plantilla (si no lo estaba) y se inserta su campo en el documento.
            Global.PlantillaAñadirVariableDesdeBiblioteca(variable);
            Global.DocAñadirMergeField(Global.ListaVariablesP.Find(x => x.Variable.IDVar == variable.IDVar));
            // Como tras insertar desde el panel Plantilla: se repinta su árbol con la variable ya usada.
            Global.GetPanel(TipoWordPanel.Plantilla)?.vtDallara.Refresh();
        }
        private void WordPanelVariables_ADXAfterTaskPaneShow(object sender, AddinExpress.WD.ADXAfterTaskPaneShowEventArgs e)
        {
            Global.PanelVariablesVisibleAlInicio = true;
        }
    }
}
