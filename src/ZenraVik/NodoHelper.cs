using System;
using System.Linq;
using System.Windows.Forms;

namespace ZenraVik
{
    static class NodoHelper
    {
        /// <summary>Extensión que retorna un objeto que almacena la posición
        /// del seleccionado y el scroll para restaurarlos poposteriormente
        ///</summary>
        public static TreeViewEstado GetEstado(this TreeView tree)
        {
            return new TreeViewEstado(tree);
        }

        /// <summary>Extensión que restaura posición del seleccionado y scroll a partir de lo
        /// almacenado en un objeto de tipo <see cref="TreeViewEstado"/></summary>
        public static void SetEstado(this TreeView tree, TreeViewEstado estado)
        {
            estado.SetEstado(tree);
        }


        /// <summary>Calcula la posición del nodo, en términos del ragno de hijos a tomar para llegar a el</summary>
        public static TreeNodePosicion GetTreeNodePosicion(this TreeNode nodo)
        {
            var retorno = new TreeNodePosicion();

            // Collects indices from the node up to the root. Reversing them puts the root index
            // first. For example, the third child of the second root node gives [1, 2].
            for (; nodo != null; nodo = nodo.Parent)
                retorno.Add(nodo.Index);

            retorno.Reverse();

            return retorno;
        }

        /// <summary>
        /// Obtiene un TreeNode de un <see cref="TreeView"/> a partir de su ruta (<see cref="TreeNodePosicion"/>).
        /// En caso de no existir, retorna el último que hubiera en caso de no existir por completo
        /// </summary>
        public static TreeNode GetTreeNode(this TreeView arbol, TreeNodePosicion posicion)
        {
            TreeNode nodo = null;
            var hijos = arbol.Nodes;

            for (int i = 0; i < posicion.Count; i++)
            {
                int indice = posicion[i];

                // When an index is out of range, the last child at that level is returned. When
                // that level has no nodes, the deepest node reached is returned. An empty tree or
                // an empty path gives null.
                if (hijos.Count > indice)
                {
                    nodo = hijos[indice];
                    hijos = nodo.Nodes;
                }
                else
                    if (hijos.Count == 0)
                        return nodo;   /// como no pudo seguir bajando, retorna lo que haya logrado trepar
                    else
                        return hijos[hijos.Count - 1]; /// si el índice no incluye a la posición, retornarlo último que tenga
            }

            return nodo;
        }

        /// <summary>
        /// Ejecuta la acción pasada como texto con siguiente convención.- 
        /// 1 - deberá identificar la acción con Tag = [Accion| ex.: Tag = "Insertar"]
        /// 2 - Eso podrá estar acompañado de otros Tags [separados a Accion por espacio]
        /// 3 - Busca la primera acción que cumpla lo primero
        /// </summary>
        public static bool EjecutarAccion(TreeNode nodo, string accion)
        {
            if (nodo?.ContextMenuStrip != null)
            {
                foreach (ToolStripItem opcionMenu in nodo.ContextMenuStrip.Items)
                {
                    var tag = opcionMenu.Tag as string;

                    // The tag is split on spaces and must contain the action as a whole word,
                    // matched with case. Only the first matching item is clicked.
                    if (opcionMenu.Tag != null && tag is string && tag.Split(' ').Contains(accion))
                    {
                        opcionMenu.PerformClick();
                        return true;
                    }
                }
            }

            // Also returned when the node or its context menu is null.
            return false;
        }
    } 
}
