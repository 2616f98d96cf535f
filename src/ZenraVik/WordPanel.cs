/*
 * Word task pane that shows a tree of nodes above a property grid, and puts the selected node's
 * Tag into the grid. Subclasses fill the tree by overriding DoCargarDatos, which CargarDatos calls
 * while layout and drawing are suspended. They enable drag-and-drop by overriding three virtual
 * hooks whose base versions start no drag and accept no target. Refrescar saves the selected
 * node's position and the expansion of every node, reloads, then restores both. DrawNode picks a
 * status icon from each node's Tag and paints selected text itself, while TreeViewEstado and
 * TreeNodeEstado hold the expansion snapshot, matched to nodes by index.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AddinExpress.WD;
using Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using System.Windows.Forms;
using System.Data;
using System.Drawing;


namespace ZenraVik
{
    partial class WordPanel : ADXWordTaskPane
    {
        /// <summary>
        /// Regular-style copy of the tree font, built once in the constructor; DrawNode uses it
        /// both to measure the width of the highlight box and to draw the selected node's text.
        /// </summary>
        private Font SelectFont;
        /// <summary>
        /// Becomes true on the first CargarDatos call, and nothing in the panel sets it back, so
        /// TieneDatos tells whether the tree has been loaded at least once.
        /// </summary>
        private bool _TieneDatos = false;

        public WordPanel() 
        { 
            InitializeComponent();

            // Needs vtDallara to exist already, so it has to come after InitializeComponent.
            SelectFont = new System.Drawing.Font(this.vtDallara.Font, System.Drawing.FontStyle.Regular);
        }

        #region Propiedades
        /// <summary>
        /// Mostramos las propiedades del nodo que le pasamos en el grid de propiedades
        /// </summary>
        /// <param name="Item"></param>
        private void CargarPropiedades(object Item)
        {
            // A null Item clears the grid so no stale object stays on show; BorrarPropiedades is
            // this null case.
            if (Item == null)
            {
                propGrid.SelectedObject = null;
            }
            else
            {
                propGrid.SelectedObject = Item;
            }
        }

        private void BorrarPropiedades()
        {
            CargarPropiedades(null);
        }
        #endregion

        #region Control Arbol

        #region Texto Emergente
        /// <summary>
        /// Adapta el texto emergente añadiendo un retorno de carro
        /// en el primer espacio tras cada tramo de 25 caracteres.
        /// </summary>
        /// <param name="Texto"></param>
        /// <returns></returns>
        protected string AdaptarTextoEmergente(string Texto)
        {
            // Null or empty text is returned unchanged.
            if (!string.IsNullOrEmpty(Texto))
            {
                // The search for a space starts at index 25. The space found is replaced by \r, so
                // the length stays the same, and the next search starts 25 past it. Example: 40
                // characters with spaces at 10, 28 and 35. The space at 28 becomes \r and i
                // becomes 53, which is past the end, so the space at 35 is kept.
                int i = 25;
                int Espacio;
                // When IndexOf finds no space it returns -1, which makes i 24, and the i>24 test
                // then ends the loop.
                while (i>24 && i<Texto.Length)
                {
                    Espacio = Texto.IndexOf(' ', i);
                    if (Espacio > 0)
                    {
                        Texto = Texto.Substring(0, Espacio) + "\r" + Texto.Substring(Espacio + 1);
                    }
                    i = Espacio + 25;
                }
            }
            return Texto;
        }
        #endregion

        /// <summary>
        /// A node without a Tag clears the grid instead of leaving the previous object shown.
        /// </summary>
        private void vtDallara_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                CargarPropiedades(e.Node.Tag);
            }
            else
            {
                BorrarPropiedades();
            }
        }

        #region Dibujar
        /// <summary>
        /// Wraps one DrawNode event so its status tests read as named flags. TieneError,
        /// NoUsadaGlobal and NoUsadaDocActual check the Tag's interface and flag. They report true
        /// only when the node's drawing bounds start at an X of 0 or more.
        /// </summary>
        class DrawTreeNodeEventArgsHelper
        {
            private DrawTreeNodeEventArgs e;
            public DrawTreeNodeEventArgsHelper(DrawTreeNodeEventArgs e) { this.e = e; }
            public bool TieneError
            {
                get
                {
                    if (e.Node.Tag != null && e.Node.Tag is IFormulaValidable && (e.Node.Tag as IFormulaValidable).TieneError)
                        return (e.Bounds.X > -1);
                    else
                        return false;
                }
            }

            public bool NoUsadaGlobal
            {
                get
                {
                    if (e.Node.Tag != null && e.Node.Tag is IElementoAñadiblePlantilla && (e.Node.Tag as IElementoAñadiblePlantilla).NoUsada)
                        return (e.Bounds.X > -1);
                    else
                        return false;
                }
            }

            public bool NoUsadaDocActual
            {
                get
                {
                    if (e.Node.Tag != null && e.Node.Tag is IElementoAñadiblePlantilla && (e.Node.Tag as IElementoAñadiblePlantilla).NoUsadaDocActual)
                        return (e.Bounds.X > -1);
                    else
                        return false;
                }
            }

            public bool Huerfano
            {
                get
                {
                    // True when the parent node carries a ContenedorCamposHuerfanos Tag, whatever
                    // the node's own Tag is.
                    return e.Node.Parent != null && e.Node.Parent.Tag is ContenedorCamposHuerfanos;
                }
            }

            public bool EsOK
            {
                get
                {
                    // Only formula and variable Tags count here; any other Tag type falls to the
                    // last branch in DrawNode.
                    return e.Node.Tag != null && (e.Node.Tag is MngFormulaPlantilla || e.Node.Tag is MngVariablePlantilla);
                }
            }

            public bool Seleccionado
            {
                get
                {
                    // Tests only the Selected bit, since other state bits such as Focused can be
                    // set along with it.
                    return (e.State & TreeNodeStates.Selected) > 0;
                }
            }
        }

        /// <summary>
        /// The first flag that holds picks the state icon, in this order: error (2), not used
        /// globally (1), not used in the current document (4), orphan (3), OK (0). These are
        /// indexes into ilEstado, whose image order has to stay in step with them. A node that has
        /// an error and is also unused shows only the error icon.
        /// </summary>
        private void vtDallara_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            DrawTreeNodeEventArgsHelper DrawHelper = new DrawTreeNodeEventArgsHelper(e);

            if (DrawHelper.TieneError)
            {
                // Each assignment is guarded so an icon that has not changed is not set again
                // during painting.
                if (e.Node.StateImageIndex != 2) { e.Node.StateImageIndex = 2; }
            }
            else if (DrawHelper.NoUsadaGlobal)
            {
                if (e.Node.StateImageIndex != 1) { e.Node.StateImageIndex = 1; }
            }
            else if (DrawHelper.NoUsadaDocActual)
            {
                if (e.Node.StateImageIndex != 4) { e.Node.StateImageIndex = 4; } 
            }
            else if (DrawHelper.Huerfano)
            {
                if (e.Node.StateImageIndex != 3) { e.Node.StateImageIndex = 3; }
            }
            else if (DrawHelper.EsOK)
            {
                if (e.Node.StateImageIndex != 0) { e.Node.StateImageIndex = 0; }
            }
            else
            {
                // When no flag holds, the state image key is cleared if one is set.
                if (e.Node.StateImageKey != null)
                {
                    e.Node.StateImageKey = null;
                }
            }
            
            if (DrawHelper.Seleccionado)
            {
                // Text width is measured with a separate Graphics taken from the tree and disposed
                // by the using block. The dark blue fill keeps the node's X, Y and height but
                // takes that measured width, and the text is drawn in white from the same corner.
                using (
                    Graphics g = this.vtDallara.CreateGraphics()
                    )
                {
                    Rectangle r = new Rectangle(e.Node.Bounds.X, e.Node.Bounds.Y, ((int)g.MeasureString(e.Node.Text, SelectFont).Width), e.Node.Bounds.Height);

                    e.Graphics.FillRectangle(Brushes.DarkBlue, r);
                    e.Graphics.DrawString(e.Node.Text, SelectFont, Brushes.White, r.X, r.Y);
                }
            }
            else
            {
                // Unselected nodes let the control draw their text; the designer sets
                // OwnerDrawText, so only the text part goes through this handler.
                e.DrawDefault = true;
            }
        }
        #endregion

        #region Drag'n'Drop
        /// <summary>
        /// Mueve un nodo a otro.
        /// </summary>
        /// <param name="nodoOrigen"></param>
        /// <param name="nodoDestino"></param>
        protected virtual void MoverNodo(TreeNode nodoOrigen, TreeNode nodoDestino)
        {
        }

        /// <summary>
        /// Returning false stops ItemDrag from starting any drag, so a subclass must override this
        /// to allow moving.
        /// </summary>
        protected virtual bool EsNodoMovible(TreeNode nodo)
        {
            return false;
        }

        /// <summary>
        /// Asked on every DragOver whether the target accepts the dragged node, and which node to
        /// select meanwhile; the base refuses every target and hands back the dragged node.
        /// </summary>
        protected virtual bool EsNodoMovibleDestino(TreeNode nodoOrigen, TreeNode nodoDestino, out TreeNode Seleccionado)
        {
            Seleccionado = nodoOrigen;
            return false;
        }

        private void vtDallara_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only a left-button drag is handled. The node is selected first, so the property grid
            // shows it even when it turns out not to be movable.
            if (e.Button == MouseButtons.Left)
            {
                TreeNode nodo = e.Item as TreeNode;
                (sender as TreeView).SelectedNode = nodo;
                if (EsNodoMovible(nodo))
                    this.DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        #region Eventos para gestionar el drag and drop
        private void vtDallara_DragEnter(object sender, DragEventArgs e)
        {
            // Only data in the TreeNode format gets the Move effect; other data leaves the effect
            // as it was.
            if(e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void vtDallara_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                // con esto consigo una pequeña referencia del treeview desde el que he arrastrado
                TreeView tvw = sender as TreeView;
                
                // Recupero el nodo que me han traído
                TreeNode sourceNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                // Recupero el punto x,y del puntero al soltar el ratón
                System.Drawing.Point pt;
                // e.X and e.Y are screen coordinates, so they are turned into tree client
                // coordinates before the hit test.
                pt = tvw.PointToClient(new System.Drawing.Point(e.X, e.Y));
                
                // busco para ver si en ese punto estoy por encima de un nodo
                TreeNode destinationNode = tvw.GetNodeAt(pt);

                // destinationNode is null when the drop lands on empty space, and MoverNodo
                // receives it as it is.
                MoverNodo(sourceNode, destinationNode);
            }
        }

        private void vtDallara_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false)) 
            {
                // con esto consigo una pequeña referencia del treeview desde el que he arrastrado
                TreeView tvw = sender as TreeView;
                
                // Recupero el nodo que me han traído
                TreeNode sourceNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                // Recupero el punto x,y del puntero
                System.Drawing.Point pt;
                pt = tvw.PointToClient(new System.Drawing.Point(e.X, e.Y));
                
                // busco para ver si en ese punto estoy por encima de un nodo
                TreeNode destinationNode = tvw.GetNodeAt(pt);

                TreeNode Seleccionado = null;
                // The hook is asked on every pointer move, so the allowed effect changes as the
                // pointer crosses accepted and refused targets.
                if (EsNodoMovibleDestino(sourceNode, destinationNode, out Seleccionado))
                    e.Effect = DragDropEffects.Move;
                else
                    e.Effect = DragDropEffects.None;

                // Selection follows the pointer during the drag, which also refreshes the property
                // grid on each move. A refused target gives no node, and Mono's TreeView fails with
                // none selected while the mouse moves, so the dragged node is selected instead.
                tvw.SelectedNode = Seleccionado ?? sourceNode;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Propiedad que nos indica si el panel se ha inicializado ya (se le han pasado datos)
        /// </summary>
        public bool TieneDatos { get { return _TieneDatos; } }

        /// <summary>
        /// Rellenamos el treeview con los datos necesarios
        /// </summary>
        public void CargarDatos()
        {
            // Set before loading, so TieneDatos already reads true while DoCargarDatos runs.
            this._TieneDatos = true;

            this.SuspendLayout();
            // DoCargarDatos runs between the suspend and resume calls, and the resumes come in the
            // reverse order of the suspends.
            ControlDraw.SuspendDraw(this.vtDallara);
            DoCargarDatos();
            ControlDraw.ResumeDraw(this.vtDallara);
            this.ResumeLayout();
        }

        /// <summary>
        /// The base version loads nothing; subclasses fill vtDallara here.
        /// </summary>
        protected virtual void DoCargarDatos()
        { 
        }

        /// <summary>
        /// The selection is saved as a position rather than as a TreeNode. Both snapshots are taken
        /// before CargarDatos, so they describe the tree as it stood. Afterwards the selection is
        /// set from the position first, and the expansion state is applied second. Each part is
        /// skipped when its flag is false, and the selection part is also skipped when no node was
        /// selected.
        /// </summary>
        public virtual void Refrescar(bool IntentarMantenerSeleccion, bool IntentarMantenerEstado)
        {
            TreeNodePosicion SelPosicion = null;
            if (IntentarMantenerSeleccion && this.vtDallara.SelectedNode != null)
                SelPosicion = NodoHelper.GetTreeNodePosicion(this.vtDallara.SelectedNode);

            TreeViewEstado Estado = null;
            if (IntentarMantenerEstado)
                Estado = NodoHelper.GetEstado(this.vtDallara);

            this.CargarDatos();

            if (SelPosicion!=null)
                this.vtDallara.SelectedNode = NodoHelper.GetTreeNode(this.vtDallara, SelPosicion);

            if (Estado!=null)
                NodoHelper.SetEstado(this.vtDallara, Estado);
        }

        /// <summary>
        /// Keeps both the selection and the expansion state.
        /// </summary>
        public virtual void Refrescar()
        {
            this.Refrescar(true, true);
        }

        /// <summary>
        /// Añadimos nodos para manejar los entornos.
        /// </summary>
        protected void ArbolCargarNodosEntorno()
        {
            ArbolCargarNodosEntorno(null);
        }

        /// <summary>
        /// Environment nodes go under nodoPadre, or at the root when it is null. Index 0 is always
        /// added, and besides it only the index equal to Global.PlantillaActiva.Entorno. With
        /// Entorno 2, nodes E0 and E2 are added with tree icons 10 and 7; with Entorno 0 only E0 is
        /// added. Keys are E plus the index, which is what the duplicate check looks up.
        /// </summary>
        protected void ArbolCargarNodosEntorno(TreeNode nodoPadre)
        {
            TreeNodeCollection Nodos = null;
            if (nodoPadre==null)
                Nodos = this.vtDallara.Nodes;
            else
                Nodos = nodoPadre.Nodes;

            // Tree icon for each environment index, by position: 0 gets 10, 1 gets 11, 2 gets 7
            // and 3 gets 5.
            int[] IconosEntornos = new int[] { 10, 11, 7, 5 };

            for (int i = 0; i < Global.StrEntornoArbol.Length; i++)
            {
                if (i == 0 || Global.PlantillaActiva.Entorno == i)
                {
                    // The duplicate check is on the collection the nodes go into.
                    if (!Nodos.ContainsKey("E" + i.ToString()))
                    {
                        TreeNode Entorno = Nodos.Add("E" + i.ToString(), Global.StrEntornoArbol[i]);
                        // The Tag holds the index as ID and the name from Global.StrEntorno, while
                        // the visible node text comes from Global.StrEntornoArbol.
                        Entorno.Tag = new MngEntorno() { ID = ((short)i), Nombre = Global.StrEntorno[i] };
                        Entorno.ImageIndex = IconosEntornos[i];
                        Entorno.SelectedImageIndex = IconosEntornos[i];
                    }
                }
            }
        }

        /// <summary>
        /// Creamos un nodo para el arbol con la información de una variable.
        /// </summary>
        /// <param name="Nodo"></param>
        /// <param name="Item"></param>
        /// <param name="ToolStripMenu"></param>
        /// <returns></returns>
        protected TreeNode CrearNodoVariable(TreeNode Nodo, MngVariable Item, bool ToolStripMenu)
        {
            Nodo = Nodo.Nodes.Add(Item.IDVar, Item.Nombre);
            Nodo.Tag = Item;

            switch (Item.Formato)
            {
                case FormatoVariable.Caracter:
                    Nodo.ImageIndex = 6;
                    Nodo.SelectedImageIndex = 6;
                    break;
                case FormatoVariable.Fecha:
                    Nodo.ImageIndex = 2;
                    Nodo.SelectedImageIndex = 2;
                    break;
                case FormatoVariable.Numero:
                    Nodo.ImageIndex = 1;
                    Nodo.SelectedImageIndex = 1;
                    break;
                case FormatoVariable.Logico:
                    Nodo.ImageIndex = 3;
                    Nodo.SelectedImageIndex = 3;
                    break;
                case FormatoVariable.Moneda:
                    Nodo.ImageIndex = 9;
                    Nodo.SelectedImageIndex = 9;
                    break;
                case FormatoVariable.Hora:
                    Nodo.ImageIndex = 4;
                    Nodo.SelectedImageIndex = 4;
                    break;
                case FormatoVariable.Opciones:
                    Nodo.ImageIndex = 8;
                    Nodo.SelectedImageIndex = 8;
                    break;
            }

            string Descripcion;
            // The tooltip uses Titulo and falls back to Descripcion only when Titulo is null or
            // empty; the chosen text is then wrapped by AdaptarTextoEmergente.
            if (string.IsNullOrEmpty(Item.Titulo))
                Descripcion = Item.Descripcion;
            else
                Descripcion = Item.Titulo;

            Nodo.ToolTipText = AdaptarTextoEmergente(Descripcion);

            return Nodo;
        }

        /// <summary>
        /// A single right click selects the node it hit, which also updates the property grid
        /// through AfterSelect. A left double click runs the action named DobleClicIzq on the
        /// selected node through NodoHelper. Other clicks do nothing here.
        /// </summary>
        private void vtDallara_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Clicks == 1 && e.Button == MouseButtons.Right)
            {
                ((TreeView)sender).SelectedNode = e.Node;
                return;
            }
            if (e.Clicks == 2 && e.Button == MouseButtons.Left)
            {
                NodoHelper.EjecutarAccion(((TreeView)sender).SelectedNode, "DobleClicIzq");
                return;
            }
        }

        /// <summary>
        /// Forwards to the click handler, where a Clicks value of 2 takes the double-click branch.
        /// </summary>
        private void vtDallara_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            vtDallara_NodeMouseClick(sender, e);
        }

        #endregion
        
        /// <summary>
        /// The close button hides and disables the pane instead of disposing it, so the same
        /// instance and its loaded tree remain.
        /// </summary>
        private void WordPanel_ADXCloseButtonClick(object sender, ADXCloseButtonClickEventArgs e)
        {
            this.Visible = false;
            this.Enabled = false;
        }

        public void OcultarTextoDestacado()
        {
            this.pnlTextoDestacado.Visible = false;
        }

        /// <summary>
        /// The highlight panel is docked above the tree and starts hidden; this shows it and fills
        /// in its body text and title.
        /// </summary>
        public void MostrarTextoDestacado(string titulo, string texto)
        {
            this.pnlTextoDestacado.Visible = true;
            this.txtTextoDestacado.Text = texto;
            this.lblTituloTextoDestacado.Text = titulo;
        }
    }

    /// <summary>
    /// Plain list of integers with no members of its own; Refrescar gets one from NodoHelper for
    /// the selected node and hands it back to find that node after the reload.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    class TreeNodePosicion : List<int>
    {
    }

    /// <summary>
    /// Snapshot of expansion for the whole tree, taken at construction as one TreeNodeEstado per
    /// root node, each of which holds its children in turn.
    /// </summary>
    public class TreeViewEstado
    {
        public List<TreeNodeEstado> Hijos = new List<TreeNodeEstado>();
        public TreeViewEstado(System.Windows.Forms.TreeView tree)
        {
            foreach (System.Windows.Forms.TreeNode Hijo in tree.Nodes)
            {
                Hijos.Add(new TreeNodeEstado(Hijo));
            }
        }

        /// <summary>
        /// Reapplies the snapshot by position: root i gets entry i, and the loop stops once the
        /// tree has fewer roots than the snapshot. Roots beyond the snapshot are left alone.
        /// Matching is by index only, so after a reload that reorders nodes, each state goes to
        /// whatever node now sits at that index.
        /// </summary>
        public void SetEstado(System.Windows.Forms.TreeView tree)
        {
            for (int i = 0; i < Hijos.Count; i++)
            {
                if (tree.Nodes.Count <= i)
                    break;
                Hijos[i].SetEstado(tree.Nodes[i]);
            }
        }
    }

    public class TreeNodeEstado
    {
        List<TreeNodeEstado> Hijos = new List<TreeNodeEstado>();
        /// <summary>
        /// The constructor overwrites this default with the node's real state.
        /// </summary>
        bool Expandido = true;

        public TreeNodeEstado(System.Windows.Forms.TreeNode nodo)
        {
            Expandido = nodo.IsExpanded;
            foreach (System.Windows.Forms.TreeNode Hijo in nodo.Nodes)
            {
                Hijos.Add(new TreeNodeEstado(Hijo));
            }
        }

        /// <summary>
        /// Expands or collapses only when the saved state differs from the node's, then recurses
        /// into the children by index, stopping at whichever list is shorter.
        /// </summary>
        public void SetEstado(System.Windows.Forms.TreeNode nodo)
        {
            if (Expandido != nodo.IsExpanded)
            {
                if (Expandido)
                    nodo.Expand();
                else
                    nodo.Collapse();
            }

            for (int i = 0; i < Hijos.Count; i++)
            {
                if (nodo.Nodes.Count <= i)
                    break;
                Hijos[i].SetEstado(nodo.Nodes[i]);
            }
        }
    }
}
