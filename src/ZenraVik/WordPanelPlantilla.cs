/*
 * Shows the template's data in the inherited tree view vtDallara under up to three root nodes:
 * template variables grouped by category, template formulas nested under their parent formulas,
 * and merge fields in the Word document that nothing references. DoCargarDatos rebuilds the whole
 * tree from the shared Global lists, then shows or hides the annotations banner. Drag and drop
 * runs in two steps: EsNodoMovibleDestino decides whether a drop is allowed and which node to
 * highlight, then MoverNodo sends the move to MoverCategoria, MoverFormula or MoverVariable. Each
 * of those writes the new position through BBDD, rebuilds order or IDs, reloads the Global list
 * and refreshes the tree. The context menu handlers edit, delete or insert items in the database
 * and in the Word document through Global.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZenraVik
{
    /// <summary>
    /// Task pane for the active template; each node's Tag holds the object it shows, and every
    /// handler casts the selected node's Tag to the type its menu is attached to.
    /// </summary>
    internal class WordPanelPlantilla : WordPanel
    {
        /// <summary>
        /// Container that owns the context menus, so disposing it in Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// One context menu per node kind: ctxMnFormulasP on formulas, ctxMnVarsP on variables,
        /// ctxMnCatPlantilla on categories, ctxMnCatPlantillaRoot on the variables root,
        /// ctxMnFormulaPRoot on the formulas root, ctxMnCamposHuerfanosRoot on the
        /// unreferenced-fields root and ctxMnCampoHuerfano on each of its children.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip ctxMnFormulasP;
        private System.Windows.Forms.ToolStripMenuItem ctxMnFormulasP_Editar;
        private System.Windows.Forms.ToolStripMenuItem ctxMnFormulasP_Eliminar;
        private System.Windows.Forms.ContextMenuStrip ctxMnVarsP;
        private System.Windows.Forms.ToolStripMenuItem ctxMnVarsP_Insertar;
        private System.Windows.Forms.ToolStripMenuItem ctxMnVarsP_Eliminar;
        private System.Windows.Forms.ContextMenuStrip ctxMnCatPlantilla;
        private System.Windows.Forms.ToolStripMenuItem ctxMnCatPlantilla_Eliminar;
        private System.Windows.Forms.ContextMenuStrip ctxMnCatPlantillaRoot;
        private System.Windows.Forms.ToolStripMenuItem ctxMnCatPlantilla_Crear;
        private System.Windows.Forms.ContextMenuStrip ctxMnFormulaPRoot;
        private System.Windows.Forms.ToolStripMenuItem ctxMnFormulaPRoot_Añadir;
        private System.Windows.Forms.ToolStripMenuItem ctxMnFormulasP_Añadir;
        private System.Windows.Forms.ContextMenuStrip ctxMnCamposHuerfanosRoot;
        private System.Windows.Forms.ToolStripMenuItem ctxMnCamposHuerfanosRoot_Refrescar;
        private System.Windows.Forms.ContextMenuStrip ctxMnCampoHuerfano;
        private System.Windows.Forms.ToolStripMenuItem ctxMnCampoHuerfano_Eliminar;
        private System.Windows.Forms.ToolStripMenuItem ctxMnCamposHuerfanosRoot_EliminarTodos;
        private System.Windows.Forms.ToolStripMenuItem ctxMnFormulasP_CrearFormulaRegion;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        public WordPanelPlantilla()
        {
            // Must run before any load, because the loaders assign these menu fields to nodes and
            // a null field would leave nodes with no menu.
            InitializeComponent();
        }

        protected override void DoCargarDatos()
        {
            // Clearing first means every Asegurar call below creates its root node again, so the
            // roots appear in the order they are loaded: variables, then formulas, then
            // unreferenced fields.
            vtDallara.Nodes.Clear();
            
            CargarVariablesPVT();
            CargarPlantillaFormulas();

            CargarCamposHuerfanos();

            // Runs last so the banner matches the annotations of the template that was just
            // loaded.
            CargarErroresDocPlantilla();
        }

        private void EliminarNodoRootCamposHuerfanos()
        {
            // A fresh container is built only to read its ID; removal works because the node was
            // added under the ID of another fresh instance, so both must give the same key.
            var root = new ContenedorCamposHuerfanos();

            if (vtDallara.Nodes.ContainsKey(root.ID))
            {
                vtDallara.Nodes.RemoveByKey(root.ID);
            }
        }

        /// <summary>
        /// Returns the existing root by key or creates it once, so repeated loads never add a
        /// second root. A newly created root gets its Tag, image index 17 and
        /// ctxMnCamposHuerfanosRoot.
        /// </summary>
        private TreeNode AsegurarNodoRootCamposHuerfanos()
        {
            var root = new ContenedorCamposHuerfanos();

            if (vtDallara.Nodes.ContainsKey(root.ID))
            {
                return vtDallara.Nodes[root.ID];
            }

            var tn = vtDallara.Nodes.Add(root.ID, root.Nombre);
            tn.Tag = root;

            //Imagenes
            tn.ImageIndex = 17;
            tn.SelectedImageIndex = 17;

            //ContextMenu
            tn.ContextMenuStrip = ctxMnCamposHuerfanosRoot;

            return tn;
        }

        /// <summary>
        /// Same lookup-or-create rule as the other roots; this root carries ctxMnCatPlantillaRoot,
        /// so right-clicking it offers to create a category.
        /// </summary>
        private TreeNode AsegurarNodoRootVariables()
        {
            var root = new ContenedorVariables();

            if (vtDallara.Nodes.ContainsKey(root.ID))
            {
                return vtDallara.Nodes[root.ID];
            }

            var tn = vtDallara.Nodes.Add(root.ID, root.Nombre);
            
            tn.Tag = root;

            //Imagenes
            tn.ImageIndex = 15;
            tn.SelectedImageIndex = 15;
            
            //ContextMenu
            tn.ContextMenuStrip = ctxMnCatPlantillaRoot;

            return tn;
        }

        private TreeNode AsegurarNodoRootFormulas()
        {
            var root = new ContenedorFormulas();

            if (vtDallara.Nodes.ContainsKey(root.ID))
            {
                return vtDallara.Nodes[root.ID];
            }

            // The node is read back by key after Add; the ContainsKey check above guarantees only
            // one node has that key.
            vtDallara.Nodes.Add(root.ID, root.Nombre);
            var tn = vtDallara.Nodes[root.ID];
            tn.Tag = root;

            //Imagenes
            tn.ImageIndex = 14;
            tn.SelectedImageIndex = 14;

            //ContextMenu
            tn.ContextMenuStrip = ctxMnFormulaPRoot;

            return tn;
        }

        private void CargarErroresDocPlantilla()
        {
            // Null or empty annotations hide the banner. Any other text is shown under a fixed
            // title.
            if (string.IsNullOrEmpty(Global.PlantillaActiva.Anotaciones))
            {
                OcultarTextoDestacado();
                return;
            }

            MostrarTextoDestacado("Incidencias detectadas", Global.PlantillaActiva.Anotaciones);
        }

        /// <summary>
        /// Adds children without clearing existing ones, so callers must clear first: DoCargarDatos
        /// clears the whole tree and the Refrescar handler clears this root's children.
        /// </summary>
        private void CargarCamposHuerfanos()
        {
            // The root is ensured before the loop so children have a parent, and it is removed
            // again at the end when the list was empty. The tree therefore shows this root only
            // while unreferenced fields exist.
            var tnRoot = AsegurarNodoRootCamposHuerfanos();

            bool hayHuerfanos = false;

            var camposHuerfanos = Global.DocObtenColeccionMergeFieldRegion().ListaCamposSinRef;

            foreach (var merge in camposHuerfanos)
            {
                string nombreDisplay = merge.NombreCompleto;

                // Start and end markers of a region share NombreCompleto, so a suffix tells them
                // apart; a TableStart field named "X" is shown as "X(Start)", with no space.
                if (merge.Tipo == TipoCampoMergeField.TableStart)
                {
                    nombreDisplay += "(Start)";
                }
                else if (merge.Tipo == TipoCampoMergeField.TableEnd)
                {
                    nombreDisplay += "(End)";
                }

                hayHuerfanos = true;
                
                var tn = tnRoot.Nodes.Add(nombreDisplay);

                tn.Tag = merge;

                //ContextMenu
                tn.ContextMenuStrip = ctxMnCampoHuerfano;
            }

            if (!hayHuerfanos)
            {
                EliminarNodoRootCamposHuerfanos();
            }
        }

        /// <summary>
        /// Category nodes are keyed "C" plus IDCat, so IDCat 3 gives "C3". Variables then find
        /// their parent under that same key, so every category must be added before any variable.
        /// </summary>
        private void CargarVariablesPVT()
        {
            var tnRoot = AsegurarNodoRootVariables();

            //añadimos los nodos de las categorias
            //más el nodo categoria defecto
            foreach (var cat in Global.ListaCatsPlantillas)
            {
                var tn = tnRoot.Nodes.Add("C" + cat.IDCat, cat.Nombre);

                //Imagenes
                tn.ImageIndex = 16;
                tn.SelectedImageIndex = 16;

                tn.Tag = cat;

                //ContextMenu
                tn.ContextMenuStrip = ctxMnCatPlantilla;
            }

            foreach (var vari in Global.ListaVariablesP)
            {
                TreeNode tnPadre = null;
                var keyCatPadre = "C" + vari.Categoria.IDCat;

                // A variable whose category is not in Global.ListaCatsPlantillas throws and aborts
                // the rest of the load. Nodes added before the throw stay in the tree.
                if (tnRoot.Nodes.ContainsKey(keyCatPadre))
                {
                    tnPadre = tnRoot.Nodes[keyCatPadre];
                }
                else
                {
                    //Error la categoria ha desaparecido
                    throw new Exception(WordPanelPlantilla_Resources.Error_La_categoría_ha_dejado_de_existir);
                }

                var tn = CrearNodoVariable(tnPadre, vari.Variable, true);

                // The Tag is overwritten with the template wrapper, which is the type the move and
                // delete handlers cast to.
                tn.Tag = vari;

                //ContextMenu
                tn.ContextMenuStrip = ctxMnVarsP;
            }
        }

        /// <summary>
        /// Walks the formula tree depth-first. A parent's node is always created, and its Nodo set,
        /// before its children are read, and each child is added under fPadre.Nodo. The stack
        /// changes only which subtree is expanded first; siblings still keep the order ObtenHijos
        /// returns.
        /// </summary>
        private void CargarPlantillaFormulas()
        {
            var tnRoot = AsegurarNodoRootFormulas();

            var stackFormulas = new Stack<MngFormulaPlantilla>();

            foreach (MngFormulaPlantilla cmFormula in Global.ColeccionFormulasP.ListarRaiz())
            {
                AñadirNodoFormula(tnRoot, cmFormula);
                stackFormulas.Push(cmFormula);
            }

            while (stackFormulas.Count > 0)
            {
                var fPadre = stackFormulas.Pop();
                foreach (MngFormulaPlantilla cmFormula in fPadre.ObtenHijos())
                {
                    AñadirNodoFormula(fPadre.Nodo, cmFormula);
                    stackFormulas.Push(cmFormula);
                }
            }
        }

        /// <summary>
        /// A child formula goes under its parent's Nodo, which an earlier AñadirNodoFormula must
        /// have set. A root formula goes under the formulas root found by key, so that root must
        /// already exist from a load.
        /// </summary>
        public void AñadirFormula(MngFormulaPlantilla cmFormula)
        {
            if (cmFormula.Padre != null)
            {
                AñadirNodoFormula(cmFormula.Padre.Nodo, cmFormula);
                return;
            }

            var root = new ContenedorFormulas();
            var tnRoot = vtDallara.Nodes[root.ID];

            AñadirNodoFormula(tnRoot, cmFormula);
        }

        /// <summary>
        /// The node key is IDFormula as text and its label is NombreVariable. The description, when
        /// present, becomes a tooltip after AdaptarTextoEmergente.
        /// </summary>
        public TreeNode AñadirNodoFormula(TreeNode padreNodo, MngFormulaPlantilla cmFormula)
        {
            var tn = padreNodo.Nodes.Add(cmFormula.IDFormula.ToString(), cmFormula.NombreVariable);
            tn.Tag = cmFormula;

            if (!string.IsNullOrEmpty(cmFormula.Descripcion))
            {
                tn.ToolTipText = AdaptarTextoEmergente(cmFormula.Descripcion);
            }

            //ContextMenu
            tn.ContextMenuStrip = ctxMnFormulasP;
            // Selecting each new node means a full load ends with the last added formula selected.
            // This needs the parent to be inside the tree already, otherwise TreeView is null.
            tn.TreeView.SelectedNode = tn;
            // This back-reference is what AñadirFormula and CargarPlantillaFormulas use to find
            // where to place children.
            cmFormula.Nodo = tn;
            return tn;
        }

        /// <summary>
        /// Variables, formulas and categories can be dragged; any other node is decided by the base
        /// panel.
        /// </summary>
        protected override bool EsNodoMovible(TreeNode nodo)
        {
            if (nodo.Tag is MngVariablePlantilla || nodo.Tag is MngFormulaPlantilla || nodo.Tag is MngCatPlantillas)
            {
                return true;
            }
            return base.EsNodoMovible(nodo);
        }
        
        /// <summary>
        /// Returns whether a drop is allowed. nodoSeleccionado is the node to highlight, and it is
        /// null whenever the drop is refused, except on self-drop, where the origin stays
        /// highlighted.
        /// </summary>
        protected override bool EsNodoMovibleDestino(TreeNode nodoOrigen, TreeNode nodoDestino, out TreeNode nodoSeleccionado)
        {
            var orTag = nodoOrigen.Tag;
            var deTag = nodoDestino.Tag;

            nodoSeleccionado = nodoDestino;

            if (deTag == null)
            {
                nodoSeleccionado = null;
                return false;
            }

            if (nodoOrigen == nodoDestino)
            {
                nodoSeleccionado = nodoOrigen;
                return false;
            }
            
            // Dropping a node on its own parent means "move to the front", so it is refused when
            // the node is already first.
            bool heredadoDelDestino = nodoOrigen.Parent == nodoDestino;
            if (heredadoDelDestino)//Si mi origen es hijo del destino origen es primer nodo
            {
                if (nodoOrigen.Index == 0)
                {
                    nodoSeleccionado = null;
                    return false;
                }
            }

            var mismoPadre = nodoOrigen.Parent == nodoDestino.Parent;

            // Formulas can only be reordered among siblings or moved to the front of their parent,
            // never moved to another parent.
            if (orTag is MngFormulaPlantilla)
            {
                if (mismoPadre || heredadoDelDestino)
                {
                    return true;
                }

                nodoSeleccionado = null;
                return false;
            }

            // Variables live under category nodes, which live under the variables root. Besides
            // sibling moves, a variable can go to another category. Example: V in category C1
            // under root R dropped on category C2 gives V.Parent.Parent = R = C2.Parent; dropped
            // on variable W in C2 it gives R = W.Parent.Parent.
            if (orTag is MngVariablePlantilla)
            {
                if (mismoPadre || heredadoDelDestino)
                {
                    return true;
                }

                var hayAbueloYPadreDestino = (nodoOrigen.Parent != null) && (nodoOrigen.Parent.Parent != null) && (nodoDestino.Parent != null);
                if (hayAbueloYPadreDestino)
                {
                    //El origen es nieto es decir el padre del padre es el mismo
                    if (nodoOrigen.Parent.Parent == nodoDestino.Parent)
                    {
                        return true;
                    }
                    //El origen tiene el padre del padre en al mismo nivel del destino
                    if (nodoOrigen.Parent.Parent == nodoDestino.Parent.Parent)
                    {
                        return true;
                    }
                }

                //El padre del padre origen es el mismo del destino
                if (nodoOrigen.Parent.Parent == nodoDestino.Parent)
                {
                    return true;
                }

                nodoSeleccionado = null;
                return false;
            }

            // Categories move only among siblings, and the category with IDCat 0 can neither be
            // moved nor be the target.
            if (orTag is MngCatPlantillas)
            {
                //Si mi tag es 0 seguro que no voy a mover la categoria por defecto
                if ((orTag as MngCatPlantillas).IDCat == 0)
                {
                    nodoSeleccionado = null;
                    return false;
                }
                //Si el nodo destino es la categoria defecto tampoco; soltar en el padre es soltar en su primer hijo
                var deCat = (heredadoDelDestino ? nodoDestino.Nodes[0].Tag : deTag) as MngCatPlantillas;
                if ((deCat != null) && (deCat.IDCat == 0))
                {
                    nodoSeleccionado = null;
                    return false;
                }

                if (mismoPadre || heredadoDelDestino)
                {
                    return true;
                }

                nodoSeleccionado = null;
                return false;
            }

            return base.EsNodoMovibleDestino(nodoOrigen, nodoDestino, out nodoSeleccionado);
        }

        /// <summary>
        /// Repeats the target checks from EsNodoMovibleDestino, then hands the move to the routine
        /// for the origin's Tag type. A pair those checks would refuse, such as a formula under
        /// another parent, falls through with no change.
        /// </summary>
        protected override void MoverNodo(TreeNode nodoOrigen, TreeNode nodoDestino)
        {
            var orTag = nodoOrigen.Tag;
            var deTag = nodoDestino.Tag;

            //no tiene un destino valido o ponemos el mismo en origen y destino
            if (deTag == null || (nodoOrigen == nodoDestino))
            {
                return;
            }

            //Si mi origen es hijo del destino y mi origen es primero tampoco hacemos nada
            bool heredadoDelDestino = (nodoOrigen.Parent == nodoDestino);
            if (heredadoDelDestino) //Si es primero que bajara
            {
                if (nodoOrigen.Index == 0)
                {
                    return;
                }
                //Bajar
                nodoDestino = nodoDestino.Nodes[0];
            }

            var mismoPadre = nodoOrigen.Parent == nodoDestino.Parent;

            if (orTag is MngFormulaPlantilla)
            {
                if (mismoPadre)
                {
                    MoverFormula(nodoOrigen, nodoDestino);
                    return;
                }

            }
            else if (orTag is MngVariablePlantilla)
            {
                if (mismoPadre)
                {
                    MoverVariable(nodoOrigen, nodoDestino);
                    return;
                }

                //El padre del padre origen es el mismo que el padre del destino
                if (nodoOrigen.Parent.Parent == nodoDestino.Parent.Parent)
                {
                    MoverVariable(nodoOrigen, nodoDestino);
                    return;
                }
                //El padre del padre origen es el mismo del destino
                if (nodoOrigen.Parent.Parent == nodoDestino.Parent)
                {
                    MoverVariable(nodoOrigen, nodoDestino);
                    return;
                }
            }
            else if (orTag is MngCatPlantillas)
            {
                if (mismoPadre)
                {
                    MoverCategoria(nodoOrigen, nodoDestino);
                    return;
                }
            }
            else
            {
                //Llamar al metodo base de gestión de otras variables que no contemplo
                base.MoverNodo(nodoOrigen, nodoDestino);
            }
        }

        /// <summary>
        /// IDCat is used as the position. Moving up passes the target's ID, so the origin lands
        /// before the target. Moving down passes the next sibling's ID so it lands after the
        /// target, or target + 1 when the target is last. Example with categories 1 to 4: dragging
        /// 4 onto 2 calls (4, 2); 1 onto 3 calls (1, 4); 1 onto 4 calls (1, 5).
        /// </summary>
        private void MoverCategoria(TreeNode nodoOrigen, TreeNode nodoDestino)
        {
            var orTag = nodoOrigen.Tag as MngCatPlantillas;
            var deTag = nodoDestino.Tag as MngCatPlantillas;

            if (orTag.IDCat > deTag.IDCat)
            {
                BBDD.MoverCatPlantilla(orTag.IDCat, deTag.IDCat);
            }
            else
            {
                //Si no hay nodo depues
                if (nodoDestino.NextNode != null)
                {
                    BBDD.MoverCatPlantilla(orTag.IDCat, (nodoDestino.NextNode.Tag as MngCatPlantillas).IDCat);
                }
                else
                {
                    BBDD.MoverCatPlantilla(orTag.IDCat, (short)(deTag.IDCat + 1));
                }
            }

            // Variable order is regenerated and the variable list reloaded before Refrescar, so
            // the rebuilt tree reads the new order.
            BBDD.RegenerarOrderFromVarsPlantilla();
            //recargar la coleccion variablesP
            BBDD.CargarListaVariablesP();

            //Refrescar de nuevo la coleccion
            Refrescar();
        }

        /// <summary>
        /// Uses the same up or down rule as categories, but on IDFormula, and the whole subtree
        /// moves with its root so its IDs stay contiguous. Example: subtree 7,8 dropped on 3 moves
        /// up; start 3, end 4; IDs 7 and 8 are at least 3, so they are read as 9 and 10, giving
        /// moves 9→3 and 10→4.
        /// </summary>
        private void MoverFormula(TreeNode nodoOrigen, TreeNode nodoDestino)
        {
            var orTag = nodoOrigen.Tag as MngFormulaPlantilla;
            var deTag = nodoDestino.Tag as MngFormulaPlantilla;

            short idFormulaSiguiente;

            if (orTag.IDFormula > deTag.IDFormula)
            {
                idFormulaSiguiente = deTag.IDFormula;
            }
            else
            {
                //Si no hay nodo depues
                if (nodoDestino.NextNode != null)
                {
                    idFormulaSiguiente = (nodoDestino.NextNode.Tag as MngFormulaPlantilla).IDFormula;
                }
                else
                {
                    idFormulaSiguiente = (short)(deTag.IDFormula + 1);
                }
            }


            //Obtenemos una lista de todos los hijos del nodo para ponerlos juntos
            var listaHijosIDs = new List<int>();
            var stackFormulas = new Stack<TreeNode>();
            //Añadimos el padre
            stackFormulas.Push(nodoOrigen);
            while (stackFormulas.Count > 0)
            {
                var fPadre = stackFormulas.Pop();
                listaHijosIDs.Add((fPadre.Tag as MngFormulaPlantilla).IDFormula);

                // Children are pushed in reverse so the first child pops first. The list is then
                // in pre-order: parent, then each child subtree in displayed order.
                foreach (var hijo in fPadre.Nodes.Cast<TreeNode>().Reverse())
                {
                    stackFormulas.Push(hijo);
                }
            }

            // The reserved range holds exactly one ID per subtree node, from idFormulaSiguiente to
            // idFormulaSiguiente + Count - 1.
            var endIDFormula = (short)(idFormulaSiguiente + listaHijosIDs.Count - 1);

            BBDD.ReservarIDFormulas(idFormulaSiguiente, endIDFormula);

            for (var i = 0; i < listaHijosIDs.Count; i++)
            {
                //Mover hijo
                var idFormulaDes = (short)(idFormulaSiguiente + i);

                // An ID at or above the reserved start is looked up at ID + Count, the place the
                // reservation step is taken to have shifted it to. Lower IDs are read unchanged.
                // Example moving down: subtree 2,3 onto 5 with next 6 gives moves 2→6 and 3→7.
                var idFormulaOri = (short)(listaHijosIDs[i] >= idFormulaSiguiente ? listaHijosIDs[i] + listaHijosIDs.Count : listaHijosIDs[i]);

                BBDD.MoverFormulaPlantilla(idFormulaOri, idFormulaDes);
            }

            //recargar la coleccion de formulas
            BBDD.RegenerarIDFormulaFromFormula();
                        
            BBDD.CargarListaFormulasP();

            //Refrescar de nuevo la coleccion
            Refrescar();
        }

        /// <summary>
        /// The database records the move first. The tree is then rebuilt, either in place or
        /// rewritten, depending on whether the variable changed category.
        /// </summary>
        private void MoverVariable(TreeNode nodoOrigen, TreeNode nodoDestino)
        {
            var orTag = nodoOrigen.Tag as MngVariablePlantilla;

            //cach de los datos por si he de rehacer el treeview
            TreeNodePosicion tnPos = null;

            if (nodoDestino.Tag is MngVariablePlantilla)
            {
                var deTag = nodoDestino.Tag as MngVariablePlantilla;
                short? idCatDestino = null;

                if (deTag.Categoria != orTag.Categoria)
                {
                    idCatDestino = deTag.Categoria.IDCat;
                }

                // Same up or down rule as categories and formulas, only on Orden. idCatDestino
                // is non-null only when the variable also changes category.
                if (orTag.Orden > deTag.Orden)
                {
                    BBDD.MoverVariablePlantilla(orTag.Variable.IDVar, deTag.Orden, idCatDestino);
                }
                else
                {
                    //Si no hay nodo depues
                    if (nodoDestino.NextNode != null)
                    {
                        BBDD.MoverVariablePlantilla(orTag.Variable.IDVar, ((nodoDestino.NextNode.Tag as MngVariablePlantilla).Orden), idCatDestino);
                    }
                    else
                    {
                        BBDD.MoverVariablePlantilla(orTag.Variable.IDVar, (short)(deTag.Orden + 1), idCatDestino);
                    }
                }

                if (idCatDestino != null)
                {
                    tnPos = nodoDestino.GetTreeNodePosicion();
                }

            }
            else if (nodoDestino.Tag is MngCatPlantillas)
            {
                var deTag = nodoDestino.Tag as MngCatPlantillas;
                BBDD.MoverVariablePlantilla(orTag.Variable.IDVar, null, deTag.IDCat);

                tnPos = nodoDestino.GetTreeNodePosicion();
                //añadimos el varPlantilla a la categoria del destino
                //lo añadimos despues de destino
                tnPos.Add(nodoDestino.Nodes.Count);
            }
            else
            {
                return;
            }

            //Regenerar orden
            BBDD.RegenerarOrderFromVarsPlantilla();

            //recargar la coleccion variablesP
            BBDD.CargarListaVariablesP();

            // Moves within one category use a plain Refrescar. Category changes rewrite the tree
            // and then select the node found at the saved path.
            if (tnPos == null)
            {
                //refrescamos sin reescribirl el tree en si mismo
                Refrescar();
                return;
            }
            else
            //hacerlo de nuevo aqui tambien resuelve un problema al ordenar por categorias
            {
                //refrescamos reescribirl el tree en si mismo
                Refrescar(false, true);
                vtDallara.SelectedNode = vtDallara.GetTreeNode(tnPos);
            }
        }

        /// <summary>
        /// The modal form edits the selected formula and is disposed once it closes; this handler
        /// does not refresh the tree.
        /// </summary>
        private void ctxMnFormulasP_Editar_Click(object sender, EventArgs e)
        {
            var f = new FormAgregarFormulas(vtDallara.SelectedNode.Tag as MngFormulaPlantilla);
            f.ShowDialog();
            f.Dispose();
        }

        /// <summary>
        /// Same form with no formula given, used from the formulas root.
        /// </summary>
        private void ctxMnFormulasPRoot_Crear_Click(object sender, EventArgs e)
        {
            var f = new FormAgregarFormulas();
            f.ShowDialog();
            f.Dispose();
        }

        /// <summary>
        /// Passes the selected formula's HijosRegionID to the form instead of the formula itself.
        /// </summary>
        private void ctxMnFormulasP_CrearFormulaRegion_Click(object sender, System.EventArgs e)
        {
            var f = new FormAgregarFormulas((vtDallara.SelectedNode.Tag as MngFormulaPlantilla).HijosRegionID);
            f.ShowDialog();
            f.Dispose();
        }

        private void ctxMnFormulasP_Eliminar_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(WordPanelPlantilla_Resources.Está_seguro_que_desea_eliminar_completamente_la_fórmula, WordPanelPlantilla_Resources.Borrar_Fórmula, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The path is saved before the tree is refreshed, so the node now at that spot,
                // normally the next sibling, can be selected afterwards.
                var tnPos = NodoHelper.GetTreeNodePosicion(vtDallara.SelectedNode);


                var formulaEliminar = vtDallara.SelectedNode.Tag as MngFormulaPlantilla;

                // Visits the formula and all its descendants breadth-first. Each one is deleted in
                // the database and its full name is collected, so the document fields can be
                // removed in one call.
                var q = new Queue<MngFormulaPlantilla>();

                q.Enqueue(formulaEliminar);

                //Buscamos y eliminamos todos los hijos
                //Guardamos nombre completo para eliminarlos del documento despues
                var nombresCompletos = new List<string>();

                while (q.Count > 0)
                {
                    var f = q.Dequeue();

                    foreach (var hijo in f.ObtenHijos())
                    {
                        q.Enqueue(hijo);
                    }

                    //Eliminar BBDD
                    BBDD.EliminarFormula(f.IDFormula);
                    nombresCompletos.Add(f.NombreCompleto);
                }

                //Eliminar el campo del documento
                Global.DocEliminarCampo(nombresCompletos.ToArray());

                //Eliminar Coleccion
                Global.ColeccionFormulasP.Remove(formulaEliminar, true);

                //Refrescar panel
                Global.RefrescarPanel(TipoWordPanel.Plantilla);

                //Select siguiente
                vtDallara.SelectedNode = vtDallara.GetTreeNode(tnPos);
                if (vtDallara.SelectedNode != null)
                {
                    vtDallara.SelectedNode.EnsureVisible();
                }

                this.Focus();
            }
        }

        /// <summary>
        /// Refreshes only when the dialog returns OK; a cancelled dialog leaves the tree unchanged.
        /// </summary>
        private void ctxMnCatPlantillaRoot_Crear_Click(object sender, EventArgs e)
        {
            var f = new FormAgregarCategoria();
            if (f.ShowDialog() == DialogResult.OK)
            {
                //refrescar panel
                Refrescar();
            }
        }

        private void ctxMnCatPlantilla_Eliminar_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(WordPanelPlantilla_Resources.Esta_seguro_que_desea_eliminar_la_categoria, WordPanelPlantilla_Resources.Eliminar_categoría, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                var categoriaEliminar = vtDallara.SelectedNode.Tag as MngCatPlantillas;

                // The category with IDCat 0 cannot be deleted; the user gets a message and nothing
                // else changes.
                if (categoriaEliminar.IDCat == 0)
                {
                    MessageBox.Show(WordPanelPlantilla_Resources.La_categoría_por_defecto_no_se_puede_eliminar);
                }
                else
                {
                    //fisicamente
                    BBDD.EliminarCatPlantilla(categoriaEliminar.IDCat);
                    //recargar la coleccion variablesP
                    BBDD.CargarListaVariablesP();
                    //refrescar panel
                    Refrescar();
                }
            }

            // Focus returns to the panel whether the user answered Yes or No.
            this.Focus();
        }

        private void ctxMnVarsP_Insertar_Click(object sender, EventArgs e)
        {
            Accion_AñadirVariablePlantilla(vtDallara.SelectedNode.Tag as MngVariablePlantilla);
        }

        private void ctxMnVarsP_Eliminar_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(WordPanelPlantilla_Resources.Está_seguro_que_desea_eliminar_la_variable_de_la_plantilla, WordPanelPlantilla_Resources.Borrar_variable, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Accion_QuitarVariablePlantilla(vtDallara.SelectedNode.Tag as MngVariablePlantilla);
            }
        }

        /// <summary>
        /// Inserts the variable as a merge field in the document. Refresh only repaints the tree
        /// and does not reload any nodes.
        /// </summary>
        private void Accion_AñadirVariablePlantilla(MngVariablePlantilla varPlantilla)
        {
            Global.DocAñadirMergeField(varPlantilla);

            vtDallara.Refresh();
        }

        /// <summary>
        /// Order matters: the path is saved before the node is removed, so afterwards the same path
        /// finds the following sibling. The null check covers the case where no node is found
        /// there. Database, document field, list and node are removed in that order.
        /// </summary>
        private void Accion_QuitarVariablePlantilla(MngVariablePlantilla varPlantilla)
        {
            //Seleccionar siguiente nodo
            var tnPos = NodoHelper.GetTreeNodePosicion(vtDallara.SelectedNode);

            //Eliminar la variable de la plantilla físicamente
            BBDD.QuitarVariablesPlantilla(varPlantilla.Variable.IDVar);

            //Elimina el campo de la plantilla
            Global.DocEliminarCampo(varPlantilla.Variable.Nombre);
            
            //Quita la variable de la lista
            Global.ListaVariablesP.Remove(varPlantilla);

            //Eliminar el nodo del árbol
            vtDallara.SelectedNode.Remove();

            //Select siguiente
            vtDallara.SelectedNode = vtDallara.GetTreeNode(tnPos);
            if (vtDallara.SelectedNode != null)
            {
                vtDallara.SelectedNode.EnsureVisible();
            }

            this.Focus();
        }

        /// <summary>
        /// Delete runs the selected node's menu action named "Eliminar" through NodoHelper. The
        /// menu items carrying that word in their Tag are set up in InitializeComponent. A false
        /// result shows a message.
        /// </summary>
        private void vtDallara_KeyDown(object sender, KeyEventArgs e)
        {
            //Si pulsamos Del y se puede
            if ((e.KeyCode == Keys.Delete) && (!NodoHelper.EjecutarAccion(vtDallara.SelectedNode, "Eliminar")))
            {
                MessageBox.Show(WordPanelPlantilla_Resources.Este_elemento_no_se_puede_eliminar);
            }
        }

        /// <summary>
        /// A plain formula is inserted as a merge field straight away. A region marker first asks
        /// for a format, and cancelling inserts nothing; the last argument is true only when the
        /// table format is chosen.
        /// </summary>
        private void ctxMnFormulasP_Añadir_Click(object sender, EventArgs e)
        {
            var mngFormula = (vtDallara.SelectedNode.Tag as MngFormulaPlantilla);
            if (mngFormula == null)
            {
                return;
            }
            if (!mngFormula.EsMarcadorRegion)
            {
                Global.DocAñadirMergeField(mngFormula);
                return;
            }

            var fa = new FormAgregarFormulaRegion();
            if (fa.ShowDialog() != DialogResult.OK) return;

            Global.DocAñadirMergeFieldFormulaMarcadorRegion(mngFormula, true, (fa.Formato == FormAgregarFormulaRegion.FormatoFormulasRegion.Tabla));
        }

        /// <summary>
        /// Existing children are cleared only if the root exists. CargarCamposHuerfanos then
        /// recreates the root when needed, or removes it if no fields remain.
        /// </summary>
        private void ctxMnCamposHuerfanosRoot_Refrescar_Click(object sender, EventArgs e)
        {
            var root = new ContenedorCamposHuerfanos();
            if (vtDallara.Nodes.ContainsKey(root.ID))
            {
                vtDallara.Nodes[root.ID].Nodes.Clear();
            }

            CargarCamposHuerfanos();
        }

        /// <summary>
        /// Removes each listed field from the document by full name, then empties the root. The
        /// root node stays in the tree, empty, until the next load or refresh.
        /// </summary>
        private void ctxMnCamposHuerfanosRoot_EliminarTodos_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(WordPanelPlantilla_Resources.Está_seguro_que_desea_eliminar_TODOS_los_campos_de_combinación_que_no_estén_asociados_a_la_plantilla, WordPanelPlantilla_Resources.Eliminar_campos_huerfanos, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                var root = new ContenedorCamposHuerfanos();
                if (vtDallara.Nodes.ContainsKey(root.ID))
                {
                    var nodoHuerfano = vtDallara.Nodes[root.ID];

                    foreach (TreeNode tn in nodoHuerfano.Nodes)
                    {
                        Global.DocEliminarCampo((tn.Tag as ICampoLogico).NombreCompleto);
                    }
                    nodoHuerfano.Nodes.Clear();
                }
            }

            this.Focus();
        }

        /// <summary>
        /// The path is saved before the node is removed, so the following sibling can be selected
        /// afterwards.
        /// </summary>
        private void ctxMnCampoHuerfano_Eliminar_Click(object sender, EventArgs e)
        {
            //Seleccionar siguiente nodo
            var tnPos = NodoHelper.GetTreeNodePosicion(vtDallara.SelectedNode);

            // A field inside a region is deleted through its own Word field object, so only that
            // occurrence goes. Other fields are removed by full name through Global.
            if (vtDallara.SelectedNode.Tag is MergeFieldEnRegion<CampoMergeField>)
            {
                (vtDallara.SelectedNode.Tag as MergeFieldEnRegion<CampoMergeField>).CampoData.Field.Delete();
            }
            else
            {
                Global.DocEliminarCampo((vtDallara.SelectedNode.Tag as ICampoLogico).NombreCompleto);
            }
            //Eliminar el nodo del árbol
            vtDallara.SelectedNode.Remove();

            //Select siguiente
            vtDallara.SelectedNode = vtDallara.GetTreeNode(tnPos);
            if (vtDallara.SelectedNode != null)
            {
                vtDallara.SelectedNode.EnsureVisible();
            }
            
            this.Focus();
        }

        /// <summary>
        /// Searches the whole tree depth-first for nodes whose Tag is an ICampoLogico with the same
        /// NombreCompleto; a matching node's children are not searched. Roots are pushed in order,
        /// so the last root is searched first and selected[0] is the first match popped.
        /// </summary>
        public void SeleccionarNodo(ICampoLogico campo)
        {
            var nodoStack = new Stack<TreeNode>();

            foreach (TreeNode nodo in vtDallara.Nodes)
            {
                nodoStack.Push(nodo);
            }

            var selected = new List<TreeNode>();

            while (nodoStack.Count > 0)
            {
                var node = nodoStack.Pop();
                if (node.Tag is ICampoLogico && ((ICampoLogico)node.Tag).NombreCompleto == campo.NombreCompleto)
                {
                    selected.Add(node);
                    this.vtDallara.SelectedNode = node;
                    continue;
                }

                foreach (TreeNode nodo in node.Nodes)
                {
                    nodoStack.Push(nodo);
                }
            }

            // With several matches, a region field picks the node with the same document section
            // and field index. If none fits, the first match is used.
            if (selected.Count > 1 && campo is MergeFieldEnRegion<CampoMergeField>)
            {
                var campoMergeFieldRegion = campo as MergeFieldEnRegion<CampoMergeField>;

                var first =
                    selected.Where(p => p.Tag is MergeFieldEnRegion<CampoMergeField>)
                    .Where(p => (p.Tag as MergeFieldEnRegion<CampoMergeField>).CampoData.SeccionEnDoc == campoMergeFieldRegion.CampoData.SeccionEnDoc)
                    .Where(p => (p.Tag as MergeFieldEnRegion<CampoMergeField>).CampoData.Field.Index == campoMergeFieldRegion.CampoData.Field.Index).FirstOrDefault();

                if (first != null)
                {
                    vtDallara.SelectedNode = first;
                    return;
                }
            }

            if (selected.Count >= 1)
            {
                vtDallara.SelectedNode = selected[0];
            }

        }

        private void WordPanelPlantilla_ADXAfterTaskPaneHide(object sender, AddinExpress.WD.ADXAfterTaskPaneHideEventArgs e)
        {
        }

        /// <summary>
        /// Records that the pane was shown by setting the Global flag; hiding the pane does
        /// nothing.
        /// </summary>
        private void WordPanelPlantilla_ADXAfterTaskPaneShow(object sender, AddinExpress.WD.ADXAfterTaskPaneShowEventArgs e)
        {
            Global.PanelPlantillaVisibleAlInicio = true;
        }

        /// <summary>
        /// Disposes the container that holds the context menus before the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the seven context menus and their items, wires each Click handler, sets the
        /// tree's position, size and KeyDown handler, and registers the pane show and hide
        /// handlers. The item Tag strings, such as "Eliminar", "DobleClicIzq" and "default", are
        /// the values the node helper can match against.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctxMnFormulasP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnFormulasP_Añadir = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxMnFormulasP_Editar = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnFormulasP_Eliminar = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnFormulasP_CrearFormulaRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnVarsP = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnVarsP_Insertar = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnVarsP_Eliminar = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnCatPlantilla = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnCatPlantilla_Eliminar = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnCatPlantillaRoot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnCatPlantilla_Crear = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnFormulaPRoot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnFormulaPRoot_Añadir = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnCamposHuerfanosRoot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnCamposHuerfanosRoot_Refrescar = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnCamposHuerfanosRoot_EliminarTodos = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnCampoHuerfano = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxMnCampoHuerfano_Eliminar = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMnFormulasP.SuspendLayout();
            this.ctxMnVarsP.SuspendLayout();
            this.ctxMnCatPlantilla.SuspendLayout();
            this.ctxMnCatPlantillaRoot.SuspendLayout();
            this.ctxMnFormulaPRoot.SuspendLayout();
            this.ctxMnCamposHuerfanosRoot.SuspendLayout();
            this.ctxMnCampoHuerfano.SuspendLayout();
            this.SuspendLayout();
            // 
            // vtDallara
            // 
            this.vtDallara.LineColor = System.Drawing.Color.Black;
            this.vtDallara.Location = new System.Drawing.Point(0, 70);
            this.vtDallara.Size = new System.Drawing.Size(300, 264);
            this.vtDallara.KeyDown += new System.Windows.Forms.KeyEventHandler(this.vtDallara_KeyDown);
            // 
            // ctxMnFormulasP
            // 
            this.ctxMnFormulasP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnFormulasP_Añadir,
            this.toolStripSeparator1,
            this.ctxMnFormulasP_Editar,
            this.ctxMnFormulasP_Eliminar,
            this.ctxMnFormulasP_CrearFormulaRegion});
            this.ctxMnFormulasP.Name = "vtcontextMenu";
            this.ctxMnFormulasP.Size = new System.Drawing.Size(185, 120);
            // 
            // ctxMnFormulasP_Añadir
            // 
            this.ctxMnFormulasP_Añadir.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctxMnFormulasP_Añadir.Name = "ctxMnFormulasP_Añadir";
            this.ctxMnFormulasP_Añadir.Size = new System.Drawing.Size(184, 22);
            this.ctxMnFormulasP_Añadir.Tag = "DobleClicIzq";
            this.ctxMnFormulasP_Añadir.Text = "Añadir a plantilla";
            this.ctxMnFormulasP_Añadir.Click += new System.EventHandler(this.ctxMnFormulasP_Añadir_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(181, 6);
            // 
            // ctxMnFormulasP_Editar
            // 
            this.ctxMnFormulasP_Editar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctxMnFormulasP_Editar.Name = "ctxMnFormulasP_Editar";
            this.ctxMnFormulasP_Editar.Size = new System.Drawing.Size(184, 22);
            this.ctxMnFormulasP_Editar.Tag = "";
            this.ctxMnFormulasP_Editar.Text = "&Editar fórmula";
            this.ctxMnFormulasP_Editar.Click += new System.EventHandler(this.ctxMnFormulasP_Editar_Click);
            // 
            // ctxMnFormulasP_Eliminar
            // 
            this.ctxMnFormulasP_Eliminar.Name = "ctxMnFormulasP_Eliminar";
            this.ctxMnFormulasP_Eliminar.Size = new System.Drawing.Size(184, 22);
            this.ctxMnFormulasP_Eliminar.Tag = "Eliminar";
            this.ctxMnFormulasP_Eliminar.Text = "E&liminar fórmula";
            this.ctxMnFormulasP_Eliminar.Click += new System.EventHandler(this.ctxMnFormulasP_Eliminar_Click);
            // 
            // ctxMnFormulasP_CrearFormulaRegion
            // 
            this.ctxMnFormulasP_CrearFormulaRegion.Name = "ctxMnFormulasP_CrearFormulaRegion";
            this.ctxMnFormulasP_CrearFormulaRegion.Size = new System.Drawing.Size(184, 22);
            this.ctxMnFormulasP_CrearFormulaRegion.Text = "&Crear formula región";
            this.ctxMnFormulasP_CrearFormulaRegion.Click += new System.EventHandler(this.ctxMnFormulasP_CrearFormulaRegion_Click);
            // 
            // ctxMnVarsP
            // 
            this.ctxMnVarsP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnVarsP_Insertar,
            this.ctxMnVarsP_Eliminar});
            this.ctxMnVarsP.Name = "vtcontextMenu";
            this.ctxMnVarsP.Size = new System.Drawing.Size(162, 48);
            // 
            // ctxMnVarsP_Insertar
            // 
            this.ctxMnVarsP_Insertar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.ctxMnVarsP_Insertar.Name = "ctxMnVarsP_Insertar";
            this.ctxMnVarsP_Insertar.Size = new System.Drawing.Size(161, 22);
            this.ctxMnVarsP_Insertar.Tag = "DobleClicIzq";
            this.ctxMnVarsP_Insertar.Text = "&Añadir variable";
            this.ctxMnVarsP_Insertar.Click += new System.EventHandler(this.ctxMnVarsP_Insertar_Click);
            // 
            // ctxMnVarsP_Eliminar
            // 
            this.ctxMnVarsP_Eliminar.Name = "ctxMnVarsP_Eliminar";
            this.ctxMnVarsP_Eliminar.Size = new System.Drawing.Size(161, 22);
            this.ctxMnVarsP_Eliminar.Tag = "Eliminar";
            this.ctxMnVarsP_Eliminar.Text = "E&liminar variable";
            this.ctxMnVarsP_Eliminar.Click += new System.EventHandler(this.ctxMnVarsP_Eliminar_Click);
            // 
            // ctxMnCatPlantilla
            // 
            this.ctxMnCatPlantilla.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnCatPlantilla_Eliminar});
            this.ctxMnCatPlantilla.Name = "vtcontextMenu";
            this.ctxMnCatPlantilla.Size = new System.Drawing.Size(170, 26);
            // 
            // ctxMnCatPlantilla_Eliminar
            // 
            this.ctxMnCatPlantilla_Eliminar.Name = "ctxMnCatPlantilla_Eliminar";
            this.ctxMnCatPlantilla_Eliminar.Size = new System.Drawing.Size(169, 22);
            this.ctxMnCatPlantilla_Eliminar.Tag = "Eliminar";
            this.ctxMnCatPlantilla_Eliminar.Text = "E&liminar categoría";
            this.ctxMnCatPlantilla_Eliminar.Click += new System.EventHandler(this.ctxMnCatPlantilla_Eliminar_Click);
            // 
            // ctxMnCatPlantillaRoot
            // 
            this.ctxMnCatPlantillaRoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnCatPlantilla_Crear});
            this.ctxMnCatPlantillaRoot.Name = "vtcontextMenu";
            this.ctxMnCatPlantillaRoot.Size = new System.Drawing.Size(155, 26);
            // 
            // ctxMnCatPlantilla_Crear
            // 
            this.ctxMnCatPlantilla_Crear.Name = "ctxMnCatPlantilla_Crear";
            this.ctxMnCatPlantilla_Crear.Size = new System.Drawing.Size(154, 22);
            this.ctxMnCatPlantilla_Crear.Tag = "";
            this.ctxMnCatPlantilla_Crear.Text = "&Crear categoría";
            this.ctxMnCatPlantilla_Crear.Click += new System.EventHandler(this.ctxMnCatPlantillaRoot_Crear_Click);
            // 
            // ctxMnFormulaPRoot
            // 
            this.ctxMnFormulaPRoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnFormulaPRoot_Añadir});
            this.ctxMnFormulaPRoot.Name = "vtcontextMenu";
            this.ctxMnFormulaPRoot.Size = new System.Drawing.Size(152, 26);
            // 
            // ctxMnFormulaPRoot_Añadir
            // 
            this.ctxMnFormulaPRoot_Añadir.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.ctxMnFormulaPRoot_Añadir.Name = "ctxMnFormulaPRoot_Añadir";
            this.ctxMnFormulaPRoot_Añadir.Size = new System.Drawing.Size(151, 22);
            this.ctxMnFormulaPRoot_Añadir.Tag = "default";
            this.ctxMnFormulaPRoot_Añadir.Text = "&Crear fórmula";
            this.ctxMnFormulaPRoot_Añadir.Click += new System.EventHandler(this.ctxMnFormulasPRoot_Crear_Click);
            // 
            // ctxMnCamposHuerfanosRoot
            // 
            this.ctxMnCamposHuerfanosRoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnCamposHuerfanosRoot_Refrescar,
            this.ctxMnCamposHuerfanosRoot_EliminarTodos});
            this.ctxMnCamposHuerfanosRoot.Name = "vtcontextMenu";
            this.ctxMnCamposHuerfanosRoot.Size = new System.Drawing.Size(151, 48);
            // 
            // ctxMnCamposHuerfanosRoot_Refrescar
            // 
            this.ctxMnCamposHuerfanosRoot_Refrescar.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.ctxMnCamposHuerfanosRoot_Refrescar.Name = "ctxMnCamposHuerfanosRoot_Refrescar";
            this.ctxMnCamposHuerfanosRoot_Refrescar.Size = new System.Drawing.Size(150, 22);
            this.ctxMnCamposHuerfanosRoot_Refrescar.Tag = "DobleClicIzq";
            this.ctxMnCamposHuerfanosRoot_Refrescar.Text = "&Refrescar";
            this.ctxMnCamposHuerfanosRoot_Refrescar.Click += new System.EventHandler(this.ctxMnCamposHuerfanosRoot_Refrescar_Click);
            // 
            // ctxMnCamposHuerfanosRoot_EliminarTodos
            // 
            this.ctxMnCamposHuerfanosRoot_EliminarTodos.Name = "ctxMnCamposHuerfanosRoot_EliminarTodos";
            this.ctxMnCamposHuerfanosRoot_EliminarTodos.Size = new System.Drawing.Size(150, 22);
            this.ctxMnCamposHuerfanosRoot_EliminarTodos.Text = "Eliminar todos";
            this.ctxMnCamposHuerfanosRoot_EliminarTodos.Click += new System.EventHandler(this.ctxMnCamposHuerfanosRoot_EliminarTodos_Click);
            // 
            // ctxMnCampoHuerfano
            // 
            this.ctxMnCampoHuerfano.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxMnCampoHuerfano_Eliminar});
            this.ctxMnCampoHuerfano.Name = "vtcontextMenu";
            this.ctxMnCampoHuerfano.Size = new System.Drawing.Size(202, 26);
            // 
            // ctxMnCampoHuerfano_Eliminar
            // 
            this.ctxMnCampoHuerfano_Eliminar.Name = "ctxMnCampoHuerfano_Eliminar";
            this.ctxMnCampoHuerfano_Eliminar.Size = new System.Drawing.Size(201, 22);
            this.ctxMnCampoHuerfano_Eliminar.Tag = "default Eliminar";
            this.ctxMnCampoHuerfano_Eliminar.Text = "&Eliminar del documento";
            this.ctxMnCampoHuerfano_Eliminar.Click += new System.EventHandler(this.ctxMnCampoHuerfano_Eliminar_Click);
            // 
            // WordPanelPlantilla
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(300, 573);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "WordPanelPlantilla";
            this.ADXAfterTaskPaneShow += new AddinExpress.WD.ADXAfterTaskPaneShowEventHandler(this.WordPanelPlantilla_ADXAfterTaskPaneShow);
            this.ADXAfterTaskPaneHide += new AddinExpress.WD.ADXAfterTaskPaneHideEventHandler(this.WordPanelPlantilla_ADXAfterTaskPaneHide);
            this.ctxMnFormulasP.ResumeLayout(false);
            this.ctxMnVarsP.ResumeLayout(false);
            this.ctxMnCatPlantilla.ResumeLayout(false);
            this.ctxMnCatPlantillaRoot.ResumeLayout(false);
            this.ctxMnFormulaPRoot.ResumeLayout(false);
            this.ctxMnCamposHuerfanosRoot.ResumeLayout(false);
            this.ctxMnCampoHuerfano.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
