/*
 * Builds a tree of library formulas grouped under environment nodes, and lets the user pick one
 * from a context menu. After a dialog confirms it, the formula goes into the document as a merge
 * field.
 */
using System;
using System.Windows.Forms;

namespace ZenraVik
{
    partial class WordPanelFormulas : WordPanel
    {
        public WordPanelFormulas()
        {
            InitializeComponent();
        }
        protected override void DoCargarDatos()
        {
            // Formulas attach only to environment nodes found by key, so the tree is cleared and
            // environment nodes are loaded before formulas are added.
            vtDallara.Nodes.Clear();
            ArbolCargarNodosEntorno();
            CargarFormulasBVT();
        }
        private void CargarFormulasBVT()
        {
            foreach (MngFormulaBiblioteca formula in Global.ListaFormulasB)
            {
                string clave = "E" + formula.IDEntorno.ToString();
                // A formula with IDEntorno 3 goes under the top-level node keyed "E3". If that
                // node is absent, the formula is skipped silently.
                if (vtDallara.Nodes.ContainsKey(clave))
                {
                    TreeNode f = vtDallara.Nodes[clave].Nodes.Add(formula.IDFormula.ToString(), formula.Nombre);
                    f.Tag = formula;
                    f.ContextMenuStrip = ctxMnFormulasB;
                    f.ToolTipText = AdaptarTextoEmergente(formula.Descripcion);
                }
            }
        }
        private void ctxMnFormulasB_Añadir_Click(object sender, EventArgs e)
        {
            // A node whose Tag is not a library formula yields null, which the called method
            // ignores.
            Accion_AñadirFormulaDesdeBiblioteca(vtDallara.SelectedNode.Tag as MngFormulaBiblioteca);
        }
        private void Accion_AñadirFormulaDesdeBiblioteca(MngFormulaBiblioteca formula)
        {
            if (formula == null) return;
            FormAgregarFormulas frm = new FormAgregarFormulas(formula);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Global.DocAñadirMergeField(frm.FormulaActiva);
            }
            // The dialog is disposed whatever result it returned.
            frm.Dispose();
        }
        private void WordPanelFormulas_ADXAfterTaskPaneHide(object sender, AddinExpress.WD.ADXAfterTaskPaneHideEventArgs e)
        {

        }
        private void WordPanelFormulas_ADXAfterTaskPaneShow(object sender, AddinExpress.WD.ADXAfterTaskPaneShowEventArgs e)
        {
            Global.PanelFormulasVisibleAlInicio = true;
        }
        private void WordPanelFormulas_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
    }
}
