/*
 * Drives the add-in's Word task panes end to end through a host object (Anfitrion) that opens
 * sample template 1, and checks that Global sees the active document as a template before any test
 * runs. Each test clicks ribbon buttons found by their caption, walks the flattened tree of a
 * panel's vtDallara view to find nodes by Tag, and fires context-menu items or private handlers by
 * name through Anfitrion.Invocar. It then asserts on the panel trees, the Global lists and the
 * document text, where merge fields show as «name». Several tests undo what they stored through
 * BBDD at the end of their body, and the host is closed on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace ZenraVik.Tests
{
    /// <summary>
    /// Paneles Variables, Fórmulas y Plantilla, Refrescar y Verificar, con el complemento cargado como lo carga el
    /// anfitrión de Word sobre la plantilla de muestra PLANTEJEMPLO en castellano.
    /// </summary>
    public class PanelesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each fact, so each test gets its own host and its
        /// own opened template.
        /// </summary>
        readonly Anfitrion anfitrion = new Anfitrion();
        /// <summary>
        /// The opened template; tests search its Content.Text for field results in the «name» form.
        /// </summary>
        readonly Word.Document doc;

        /// <summary>
        /// Opens template 1 and asserts the active document type, so a wrong document type fails
        /// before any panel action.
        /// </summary>
        public PanelesTests()
        {
            doc = anfitrion.Abrir(Anfitrion.Plantilla(1));
            Assert.Equal(TipoDocActivo.Plantilla, Global.TipoDocActivo);
        }

        /// <summary>
        /// Runs after each test; the BBDD cleanup calls inside the test bodies run before it.
        /// </summary>
        public void Dispose() => anfitrion.Cerrar();

        /// <summary>
        /// Flattens a tree depth-first in pre-order, each node before its children: roots A (child
        /// A1) and B give A, A1, B.
        /// </summary>
        static IEnumerable<TreeNode> Nodos(TreeNodeCollection n) => n.Cast<TreeNode>().SelectMany(h => new[] { h }.Concat(Nodos(h.Nodes)));
        /// <summary>
        /// Single throws when no ribbon button or more than one has this caption, so a renamed or
        /// duplicated caption fails here.
        /// </summary>
        Button Boton(string texto) => Anfitrion.Controles(anfitrion.Cinta).OfType<Button>().Single(b => b.Text == texto);
        /// <summary>
        /// Returns the first node in pre-order whose Tag is non-null and matches the predicate;
        /// First throws when none matches.
        /// </summary>
        static TreeNode Nodo(WordPanel p, Func<object, bool> tag) => Nodos(p.vtDallara.Nodes).First(n => n.Tag != null && tag(n.Tag));
        /// <summary>
        /// Selects the node before clicking, so the menu item runs with that node selected. The
        /// item is matched by a Name suffix and must be unique in that node's context menu.
        /// </summary>
        static void Menu(WordPanel p, TreeNode n, string opcion)
        {
            p.vtDallara.SelectedNode = n;
            n.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Name.EndsWith(opcion)).PerformClick();
        }

        /// <summary>
        /// Opens the Plantilla pane first, then double-clicks a library variable that is not yet
        /// linked. The variable must appear once in the Plantilla tree as used and as «Nombre» in
        /// the document, and it is unlinked again at the end.
        /// </summary>
        [Fact]
        public void VariablesAñadeUnaVariableDeLaBibliotecaALaPlantilla()
        {
            Boton("Plantilla").PerformClick();
            Boton("Variables").PerformClick();
            var panel = Assert.IsType<WordPanelVariables>(Global.GetPanel(TipoWordPanel.Variables));
            var plantilla = Global.GetPanel(TipoWordPanel.Plantilla);
            // First library variable whose IDVar is not among the template's variables; First
            // throws if every one is already linked.
            var v = Global.ListaVariables.First(x => !Global.ListaVariablesP.Any(p => p.Variable.IDVar == x.IDVar));
            var n = Nodo(panel, t => t == v);
            panel.vtDallara.SelectedNode = n;
            // The assertion requires EjecutarAccion to report true for the DobleClicIzq action on
            // the selected node.
            Assert.True(NodoHelper.EjecutarAccion(n, "DobleClicIzq"));
            // Single requires exactly one MngVariablePlantilla tag with this IDVar, so a
            // duplicated link also fails here.
            var enlazada = Assert.IsType<MngVariablePlantilla>(Nodos(plantilla.vtDallara.Nodes).Single(t => (t.Tag as MngVariablePlantilla)?.Variable.IDVar == v.IDVar).Tag);
            Assert.False(enlazada.NoUsada);
            Assert.Contains("«" + v.Nombre + "»", doc.Content.Text);
            // Removes the stored link so the template's variables in the database are as they were
            // before the test.
            BBDD.QuitarVariablesPlantilla(v.IDVar);
        }
    
        /// <summary>
        /// Clicks the Plantilla ribbon button and returns the pane registered for
        /// TipoWordPanel.Plantilla, failing if it is not a WordPanelPlantilla.
        /// </summary>
        WordPanelPlantilla Plantilla()
        {
            Boton("Plantilla").PerformClick();
            return Assert.IsType<WordPanelPlantilla>(Global.GetPanel(TipoWordPanel.Plantilla));
        }

        /// <summary>
        /// Copies the first library formula into the template through FormAgregarFormulas, then
        /// checks the new IDFormula, the copied formula text, the tree node and the
        /// «NombreCompleto» text in the document.
        /// </summary>
        [Fact]
        public void FormulasAñadeUnaFormulaDeLaBibliotecaALaPlantilla()
        {
            var plantilla = Plantilla();
            Boton("Fórmulas").PerformClick();
            var panel = Assert.IsType<WordPanelFormulas>(Global.GetPanel(TipoWordPanel.Formulas));
            var fb = Global.ListaFormulasB.First();
            Assert.Contains(Nodos(panel.vtDallara.Nodes), n => n.Tag == fb);
            var frm = new FormAgregarFormulas(fb);
            // Calls the form's private OK handler with the form as sender instead of showing the
            // dialog.
            Anfitrion.Invocar(frm, "buttonOK_Click", frm, EventArgs.Empty);
            Global.DocAñadirMergeField(frm.FormulaActiva);
            Assert.True(frm.FormulaActiva.IDFormula > 0);
            Assert.Contains(Global.ColeccionFormulasP, f => f.IDFormula == frm.FormulaActiva.IDFormula && f.Formula == fb.Formula);
            Assert.Contains(Nodos(plantilla.vtDallara.Nodes), n => (n.Tag as MngFormulaPlantilla)?.IDFormula == frm.FormulaActiva.IDFormula);
            Assert.Contains("«" + frm.FormulaActiva.NombreCompleto + "»", doc.Content.Text);
            // Tras el sufijo _99 el nombre propuesto lleva tres cifras.
            Global.ColeccionFormulasP.Add(new MngFormulaPlantilla(Global.PlantillaActiva.ID) { Nombre = fb.Nombre + "_99" });
            Assert.Equal(fb.Nombre + "_100", new FormAgregarFormulas(fb).FormulaActiva.Nombre);
            // Deletes only the copied formula stored by the OK handler.
            BBDD.EliminarFormula(frm.FormulaActiva.IDFormula);
        }

        /// <summary>
        /// Links a free variable, inserts it through the node's Insertar menu item, then removes it
        /// through the private Accion_QuitarVariablePlantilla handler. The removal must clear
        /// «Nombre» from the document and drop the node.
        /// </summary>
        [Fact]
        public void PlantillaInsertaYQuitaVariables()
        {
            var plantilla = Plantilla();
            var libre = Global.ListaVariables.First(v => !Global.ListaVariablesP.Any(p => p.Variable.IDVar == v.IDVar));
            Global.PlantillaAñadirVariableDesdeBiblioteca(libre);
            var q = Global.ListaVariablesP.Single(p => p.Variable.IDVar == libre.IDVar);
            Menu(plantilla, Nodo(plantilla, t => t == q), "Insertar");
            Assert.Contains("«" + q.Variable.Nombre + "»", doc.Content.Text);
            // Selects the node again before the removal handler runs, so it acts with this node
            // selected whatever the insertion left selected.
            plantilla.vtDallara.SelectedNode = Nodo(plantilla, t => t == q);
            Anfitrion.Invocar(plantilla, "Accion_QuitarVariablePlantilla", q);
            Assert.DoesNotContain("«" + q.Variable.Nombre + "»", doc.Content.Text);
            Assert.DoesNotContain(Nodos(plantilla.vtDallara.Nodes), t => t.Tag == q);
            // Reloading the list from the database shows the removal was stored, not only dropped
            // from memory.
            BBDD.CargarListaVariablesP();
            Assert.DoesNotContain(Global.ListaVariablesP, p => p.Variable.IDVar == q.Variable.IDVar);
        }

        /// <summary>
        /// Types the name into the form's only text box and invokes OK. The dialog must end with
        /// DialogResult.OK, and after Refrescar the category appears once in ListaCatsPlantillas
        /// and as a node. It is deleted at the end.
        /// </summary>
        [Fact]
        public void PlantillaCreaCategorias()
        {
            var plantilla = Plantilla();
            var f = new FormAgregarCategoria();
            Anfitrion.Controles(f).OfType<TextBox>().Single().Text = "Cat A";
            Anfitrion.Invocar(f, "buttonOK_Click", f, EventArgs.Empty);
            Assert.Equal(DialogResult.OK, f.DialogResult);
            plantilla.Refrescar();
            var cat = Assert.Single(Global.ListaCatsPlantillas, c => c.Nombre == "Cat A");
            Assert.Contains(Nodos(plantilla.vtDallara.Nodes), n => n.Tag == cat);
            BBDD.EliminarCatPlantilla(cat.IDCat);
        }

        /// <summary>
        /// Creates a top-level formula, then a formula in the Lineas region with a form built from
        /// Lineas.HijosRegionID. The typed name Fecha must show as Lineas.Fecha, the region prefix
        /// plus the name.
        /// </summary>
        [Fact]
        public void PlantillaCreaFormulaYFormulaDeRegion()
        {
            var plantilla = Plantilla();
            var f = new FormAgregarFormulas();
            Anfitrion.Controles(f).OfType<TextBox>().Single(t => t.Name == "txNombre").Text = "Nueva";
            Anfitrion.Controles(f).OfType<TextBox>().Single(t => t.Name == "txFormula").Text = "Mayusculas(Municipio)";
            Anfitrion.Invocar(f, "buttonOK_Click", f, EventArgs.Empty);
            Assert.Contains(Nodos(plantilla.vtDallara.Nodes), n => (n.Tag as MngFormulaPlantilla)?.Nombre == "Nueva");
            var lineas = Global.ColeccionFormulasP.Single(x => x.Nombre == "Lineas");
            var r = new FormAgregarFormulas(lineas.HijosRegionID);
            Anfitrion.Controles(r).OfType<TextBox>().Single(t => t.Name == "txNombre").Text = "Fecha";
            Anfitrion.Controles(r).OfType<TextBox>().Single(t => t.Name == "txFormula").Text = "Lineas.Fecha";
            Anfitrion.Invocar(r, "buttonOK_Click", r, EventArgs.Empty);
            Assert.Contains(Nodos(plantilla.vtDallara.Nodes), n => (n.Tag as MngFormulaPlantilla)?.Nombre == "Lineas.Fecha");
            // Removes both stored formulas so the template keeps only its sample formulas.
            BBDD.EliminarFormula(r.FormulaActiva.IDFormula);
            BBDD.EliminarFormula(f.FormulaActiva.IDFormula);
        }

        /// <summary>
        /// Inserts the Lineas region twice at the end of the body, once with the last flag false
        /// and once true. The test then forces the warning case, where every child of Lineas holds
        /// a region.
        /// </summary>
        [Fact]
        public void PlantillaInsertaRegionEnLineasYEnTabla()
        {
            Plantilla();
            var lineas = Global.ColeccionFormulasP.Single(x => x.Nombre == "Lineas");
            // End - 1 gives a collapsed selection just before the document's final paragraph mark.
            anfitrion.Aplicacion.Selection.SetRange(doc.Content.End - 1, doc.Content.End - 1);
            Global.DocAñadirMergeFieldFormulaMarcadorRegion(lineas, true, false);
            Global.DocAñadirMergeFieldFormulaMarcadorRegion(lineas, true, true);
            var t = doc.Content.Text;
            // Split gives one more part than there are markers, so three markers give four parts
            // and the count is 4 - 1 = 3.
            Assert.Equal(3, t.Split(new[] { "«TableStart:Lineas»" }, StringSplitOptions.None).Length - 1);
            // Si todos los hijos son regiones no hay columnas: se avisa y la pantalla vuelve a actualizarse.
            foreach (var h in lineas.ObtenHijos().ToList())
                h.AñadirHijo(new MngFormulaPlantilla(lineas.IDPlantilla, h.HijosRegionID) { Nombre = h.Nombre + ".X" });
            // AceptarMensaje gets this list to collect the message texts; exactly one message is
            // expected from the next insertion.
            var mensajes = new List<string>();
            Anfitrion.AceptarMensaje(mensajes);
            Global.DocAñadirMergeFieldFormulaMarcadorRegion(lineas, false, true);
            Assert.Single(mensajes);
            Assert.True(anfitrion.Aplicacion.ScreenUpdating);
        }

        /// <summary>
        /// Adds two merge fields whose names the template does not know before the pane opens, so
        /// they are listed under the ContenedorCamposHuerfanos node. A third field only appears
        /// after that node's Refrescar menu item.
        /// </summary>
        [Fact]
        public void PlantillaCamposHuerfanos()
        {
            // A collapsed selection at 0 places the new fields at the start of the body.
            anfitrion.Aplicacion.Selection.SetRange(0, 0);
            Global.DocAñadirCampoMergeField("Huerfano1");
            Global.DocAñadirCampoMergeField("Huerfano2");
            var plantilla = Plantilla();
            var raiz = Nodos(plantilla.vtDallara.Nodes).Single(n => n.Tag is ContenedorCamposHuerfanos);
            Assert.Equal(2, raiz.Nodes.Count);
            Global.DocAñadirCampoMergeField("Huerfano3");
            Menu(plantilla, raiz, "Refrescar");
            Assert.Equal(3, raiz.Nodes.Count);
            // Removes the first child; the next assertions tie it to «Huerfano1» and expect two
            // children left.
            Menu(plantilla, raiz.Nodes[0], "Eliminar");
            Assert.DoesNotContain("«Huerfano1»", doc.Content.Text);
            Assert.Equal(2, raiz.Nodes.Count);
        }

        /// <summary>
        /// Moves nodes through the private MoverNodo handler and checks the model. A variable moves
        /// between categories and back, and is then dropped on its neighbour. Categories and
        /// formulas are also reordered. Each move is reversed, so the last assertions compare with
        /// the order captured before.
        /// </summary>
        [Fact]
        public void PlantillaMueveVariableCategoriaYFormula()
        {
            var plantilla = Plantilla();
            // These lookups run on each call instead of caching nodes, so every move works on the
            // tree as it is after the previous one.
            Func<short, TreeNode> cat = id => Nodo(plantilla, t => (t as MngCatPlantillas)?.IDCat == id);
            Func<string, TreeNode> formula = n => Nodo(plantilla, t => (t as MngFormulaPlantilla)?.Nombre == n);
            Action<TreeNode, TreeNode> mover = (o, d) => Anfitrion.Invocar(plantilla, "MoverNodo", o, d);
            // Snapshot of the variable order, used after the neighbour drop to check that the
            // order is unchanged.
            var vars = Global.ListaVariablesP.Select(x => x.Variable.IDVar).ToList();
            // Uses the first variable in category IDCat 1; the test relies on the sample having
            // categories with IDCat 1 and 2.
            var v = Global.ListaVariablesP.First(x => x.Categoria.IDCat == 1).Variable.IDVar;
            mover(Nodo(plantilla, t => (t as MngVariablePlantilla)?.Variable.IDVar == v), cat(2));
            Assert.Equal(2, Global.ListaVariablesP.Single(x => x.Variable.IDVar == v).Categoria.IDCat);
            // After the move the dragged variable's node must be selected, and the next move
            // reuses that selection.
            Assert.Equal(v, (plantilla.vtDallara.SelectedNode.Tag as MngVariablePlantilla).Variable.IDVar);
            mover(plantilla.vtDallara.SelectedNode, cat(1));
            Assert.Equal(1, Global.ListaVariablesP.Single(x => x.Variable.IDVar == v).Categoria.IDCat);
            // Una categoría sobre una variable no se acepta, y el nodo arrastrado sigue seleccionado.
            var destino = Nodo(plantilla, t => (t as MngVariablePlantilla)?.Variable.IDVar == v);
            // Scrolls the node into view so its Bounds refer to a visible spot.
            destino.EnsureVisible();
            // WinForms DragEventArgs carries screen coordinates, so a point 2 pixels inside the
            // target node is converted from tree coordinates to screen coordinates.
            var sobre = plantilla.vtDallara.PointToScreen(new System.Drawing.Point(destino.Bounds.X + 2, destino.Bounds.Y + 2));
            // Move is both the allowed and the current effect, so the Effect of None checked next
            // can only come from DragOver.
            var arrastre = new DragEventArgs(new DataObject(cat(2)), 0, sobre.X, sobre.Y, DragDropEffects.Move, DragDropEffects.Move);
            Anfitrion.Invocar(plantilla, "vtDallara_DragOver", plantilla.vtDallara, arrastre);
            Assert.Equal(DragDropEffects.None, arrastre.Effect);
            Assert.Same(cat(2), plantilla.vtDallara.SelectedNode);
            // Soltarla en su padre la pondría antes de la categoría por defecto: tampoco se acepta.
            Assert.False((bool)Anfitrion.Invocar(plantilla, "EsNodoMovibleDestino", new object[] { cat(2), cat(2).Parent, null }));
            Func<string, TreeNode> variable = id => Nodo(plantilla, t => (t as MngVariablePlantilla)?.Variable.IDVar == id);
            // v is dropped on the variable that follows it in the snapshot, and the list order
            // must come out unchanged.
            mover(variable(v), variable(vars[vars.IndexOf(v) + 1]));
            Assert.Equal(vars, Global.ListaVariablesP.Select(x => x.Variable.IDVar));

            // The dropped category takes the target's place. If positions 1 and 2 hold IDCat 1 and
            // 2, then c0, c1, c2 becomes c0, c2, c1. Repeating the move, with cat(1) now at index
            // 2, restores c0, c1, c2.
            var cats = Global.ListaCatsPlantillas.Select(c => c.Nombre).ToList();
            mover(cat(2), cat(1));
            Assert.Equal(new[] { cats[0], cats[2], cats[1] }, Global.ListaCatsPlantillas.Take(3).Select(c => c.Nombre));
            // Every variable's category must still be found in ListaCatsPlantillas after
            // categories are reordered.
            Assert.All(Global.ListaVariablesP, x => Assert.Contains(x.Categoria, Global.ListaCatsPlantillas));
            mover(cat(2), cat(1));
            Assert.Equal(cats, Global.ListaCatsPlantillas.Select(c => c.Nombre));

            // Formula order is read by IDFormula, because a move renumbers IDs. The Range check
            // after the move requires the IDs to be exactly 1 to Count with no gap.
            var orden = Global.ColeccionFormulasP.OrderBy(x => x.IDFormula).Select(x => x.Nombre).ToList();
            mover(formula("TipoSolicitudTexto"), formula("Saludo"));
            // Expected order after dropping TipoSolicitudTexto on Saludo: it comes first and the
            // others keep their relative order.
            var movida = new[] { "TipoSolicitudTexto" }.Concat(orden.Where(n => n != "TipoSolicitudTexto"));
            // Only names in the snapshot are compared, so formulas outside it do not affect the
            // result.
            Func<IEnumerable<string>> actual = () => Global.ColeccionFormulasP.OrderBy(x => x.IDFormula).Select(x => x.Nombre).Where(n => orden.Contains(n));
            Assert.Equal(movida, actual());
            Assert.Equal(Enumerable.Range(1, Global.ColeccionFormulasP.Count()), Global.ColeccionFormulasP.OrderBy(x => x.IDFormula).Select(x => (int)x.IDFormula));
            // Dropping it on Lineas must give back the snapshot order.
            mover(formula("TipoSolicitudTexto"), formula("Lineas"));
            Assert.Equal(orden, actual());
        }

        /// <summary>
        /// Places a collapsed selection inside the shown «DNIInteresado» text, raises the
        /// selection-change event by hand, and expects the pane to select that variable's node.
        /// </summary>
        [Fact]
        public void SeleccionEnUnCampoSeleccionaSuNodo()
        {
            var plantilla = Plantilla();
            var t = doc.Content.Text;
            // Maps indexes in the shown text to Word positions; index of « plus 2 is the second
            // letter of the name, which is inside the field.
            var pos = anfitrion.Aplicacion.TextPositions(doc.Content);
            anfitrion.Aplicacion.Selection.SetRange(pos[t.IndexOf("«DNIInteresado»") + 2], pos[t.IndexOf("«DNIInteresado»") + 2]);
            anfitrion.Modulo.RaiseWindowSelectionChange(anfitrion.Aplicacion.Selection);
            Assert.Equal("DNIInteresado", (plantilla.vtDallara.SelectedNode.Tag as MngVariablePlantilla)?.Variable.Nombre);
            // También en un campo de la cabecera.
            var cabecera = doc.Sections[1].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
            var p = anfitrion.Aplicacion.TextPositions(cabecera)[cabecera.Text.IndexOf("«NumeroExpediente»") + 2];
            // Selecting the header range first puts the selection in the header story, so the
            // following SetRange moves within that story.
            cabecera.Select();
            anfitrion.Aplicacion.Selection.SetRange(p, p);
            anfitrion.Modulo.RaiseWindowSelectionChange(anfitrion.Aplicacion.Selection);
            Assert.Equal("NumeroExpediente", (plantilla.vtDallara.SelectedNode.Tag as MngVariablePlantilla)?.Variable.Nombre);
        }

        /// <summary>
        /// Stores a category and a variable link through BBDD without touching the panes. The tree
        /// must not show them until the Refrescar ribbon button reloads, and the Variables pane
        /// must then report TieneDatos. Both are removed at the end.
        /// </summary>
        [Fact]
        public void RefrescarRecargaLoCambiadoEnLaBaseDeDatos()
        {
            var plantilla = Plantilla();
            Boton("Variables").PerformClick();
            var id = BBDD.CrearCatVarPlantilla("Externa");
            var libre = Global.ListaVariables.First(v => !Global.ListaVariablesP.Any(p => p.Variable.IDVar == v.IDVar));
            BBDD.EnlazarVariablesPlantilla(libre.IDVar);
            Assert.DoesNotContain(Nodos(plantilla.vtDallara.Nodes), n => n.Text == "Externa");
            Boton("Refrescar").PerformClick();
            Assert.Contains(Nodos(plantilla.vtDallara.Nodes), n => n.Text == "Externa");
            Assert.Contains(Nodos(plantilla.vtDallara.Nodes), n => (n.Tag as MngVariablePlantilla)?.Variable.IDVar == libre.IDVar);
            Assert.True(Global.GetPanel(TipoWordPanel.Variables).TieneDatos);
            BBDD.QuitarVariablesPlantilla(libre.IDVar);
            BBDD.EliminarCatPlantilla(id);
        }

        /// <summary>
        /// Creates three problem cases: a linked variable absent from the document, a stored
        /// formula with unbalanced parentheses that no field uses, and a field named Suelto that
        /// matches nothing. After PlantillaVerificar and a refresh, the flags must match these
        /// cases, and Suelto must appear in Anotaciones.
        /// </summary>
        [Fact]
        public void VerificarMarcaNoUsadasYErroresYAnota()
        {
            var plantilla = Plantilla();
            var libre = Global.ListaVariables.First(v => !Global.ListaVariablesP.Any(p => p.Variable.IDVar == v.IDVar));
            Global.PlantillaAñadirVariableDesdeBiblioteca(libre);
            // Mayusculas((Municipio) has two opening parentheses and one closing one. The formula
            // is built with NombreVariable and no region, and later lookups by Nombre == "Rota"
            // rely on Nombre following from it.
            var rota = new MngFormulaPlantilla(Global.PlantillaActiva.ID, null) { NombreVariable = "Rota", Formula = "Mayusculas((Municipio)" };
            BBDD.AgregarFormula(rota);
            anfitrion.Aplicacion.Selection.SetRange(0, 0);
            Global.DocAñadirCampoMergeField("Suelto");
            // One refresh loads the new formula and field before verification; the refresh after
            // it is the state the assertions read.
            anfitrion.Modulo.Refrescar();
            BBDD.PlantillaVerificar();
            anfitrion.Modulo.Refrescar();
            Assert.True(Global.ColeccionFormulasP.Single(x => x.Nombre == "Rota").TieneError);
            Assert.True(Global.ColeccionFormulasP.Single(x => x.Nombre == "Rota").NoUsada);
            Assert.False(Global.ColeccionFormulasP.Single(x => x.Nombre == "Saludo").TieneError);
            Assert.True(Global.ListaVariablesP.Single(v => v.Variable.IDVar == libre.IDVar).NoUsada);
            Assert.False(Global.ListaVariablesP.Single(v => v.Variable.Nombre == "DNIInteresado").NoUsada);
            Assert.Contains("Suelto", Global.PlantillaActiva.Anotaciones);
            // Requires exactly one visible text box named txtTextoDestacado in the pane.
            Assert.Contains("Suelto", Anfitrion.Controles(plantilla).OfType<TextBox>().Single(t => t.Name == "txtTextoDestacado" && t.Visible).Text);
            BBDD.EliminarFormula(rota.IDFormula);
            BBDD.QuitarVariablesPlantilla(libre.IDVar);
        }

        /// <summary>
        /// The private close-button handler must disable the Plantilla pane. Clicking the ribbon
        /// button again must re-enable it and show the same pane instance.
        /// </summary>
        [Fact]
        public void CerrarPanelLoOcultaYVolverLoMuestra()
        {
            var plantilla = Plantilla();
            Anfitrion.Invocar(plantilla, "WordPanel_ADXCloseButtonClick", plantilla, null);
            Assert.False(Global.EstaPanelHabilitado(TipoWordPanel.Plantilla));
            Boton("Plantilla").PerformClick();
            Assert.True(Global.EstaPanelHabilitado(TipoWordPanel.Plantilla));
            Assert.True(plantilla.Visible);
        }
}
}
