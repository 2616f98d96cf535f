// Stand-in for Microsoft Word: the objects the interop interfaces hand out (ranges, selection, fields, tables,
// sections, headers/footers...), each a view on the in-memory document of Modelo.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>A live range of a story: its Start/End follow every edit of the story.</summary>
    sealed class RangeImpl : Range
    {
        internal readonly Story St; internal int S, E; internal readonly bool Sel;
        internal RangeImpl(Story st, int s, int e, bool sel = false) { St = st; Sel = sel; Set(s, e); st.Track(this); }
        internal void Set(int s, int e) { S = Math.Max(0, Math.Min(s, St.Count)); E = Math.Max(S, Math.Min(e, St.Count)); }

        public int Start => S;
        public int End => E;
        public string Text
        {
            get => St.Text(S, E);
            set
            {
                St.Delete(S, E);
                int p = Math.Min(S, St.Count - 1), n = St.InsertText(p, value);
                S = p; E = p + n;
            }
        }
        public _Font Font => new FontImpl(this);
        public _ParagraphFormat ParagraphFormat => new ParaFmtImpl(this);
        public Fields Fields => new FieldsImpl(St, S, E);
        public Tables Tables => new TablesImpl(St, S, E);
        public InlineShapes InlineShapes => new InlineShapesImpl(this);
        public Paragraphs Paragraphs => new ParaFmtImpl(this);

        public void Collapse(ref object Direction)
        {
            if (!Util.Omitido(Direction) && Convert.ToInt32(Direction) == (int)WdCollapseDirection.wdCollapseEnd)
                S = E > S && St.Chars[E - 1].C == Story.Celda ? E - 1 : E; // inside the cell, before its end mark
            E = S;
        }
        public void Select() => St.Doc.Sel.MoverA(St, S, E);
        /// <summary>
        /// Unit is ignored and the result is always the single character Count places after End,
        /// unlike Word, where Unit picks words, sentences, paragraphs and so on, and the range
        /// spans one whole unit.
        /// </summary>
        public Range Next(ref object Unit, ref object Count)
        {
            int p = E + (Util.Omitido(Count) ? 1 : Convert.ToInt32(Count)) - 1;
            return p < St.Count ? new RangeImpl(St, p, p + 1) : null;
        }
        public void InsertParagraphBefore()
        {
            int e = E, p = St.Insert(S, new[] { new Ch('\r') }, St.EsInicioTabla(S));
            S = p; E = Math.Max(e, p) + 1;
        }
        public void InsertParagraphAfter()
        {
            int s = S, p = St.Insert(E, new[] { new Ch('\r') });
            S = Math.Min(s, p); E = p + 1;
        }
    }

    sealed class SelectionImpl : Selection
    {
        readonly DocumentImpl doc; internal RangeImpl R; int ultimaPrincipal;
        internal SelectionImpl(DocumentImpl d) { doc = d; R = new RangeImpl(d.Main, 0, 0, true); }

        internal void MoverA(Story st, int s, int e)
        {
            if (st != R.St)
            {
                if (R.St.EsPrincipal) ultimaPrincipal = R.S;
                R = new RangeImpl(st, s, e, true);
            }
            else R.Set(s, e);
        }
        internal void VolverAlTexto() { if (!R.St.EsPrincipal) MoverA(doc.Main, ultimaPrincipal, ultimaPrincipal); }

        public Range Range => new RangeImpl(R.St, R.S, R.E);
        public int Start => R.S;
        public int End => R.E;
        public string Text { get => R.Text; set => R.Text = value; }
        public Sections Sections
        {
            get
            {
                if (!R.St.EsPrincipal) return new SectionsImpl(doc, () => new List<SectionInfo> { R.St.Owner });
                int s = R.S, e = R.E;
                return new SectionsImpl(doc, () => doc.Secciones().Where(si =>
                {
                    doc.SectionSpan(si, out int a, out int b);
                    return s == e ? a <= s && (s < b || b == doc.Main.Count) : a < e && b > s;
                }).ToList());
            }
        }
        public HeaderFooter HeaderFooter => R.St.EsPrincipal ? null : new HFImpl(doc, R.St.Owner, R.St.Slot);
        public Tables Tables => new TablesImpl(R.St, R.S, R.E);
        public PageSetup PageSetup => new PageSetupImpl(doc, R.St.EsPrincipal ? doc.SeccionEn(R.S) : R.St.Owner);
        public Range FormattedText => Range;
        public void Collapse(ref object Direction) => R.Collapse(ref Direction);
        /// <summary>
        /// Unit is ignored and Count always counts characters, unlike Word, where Unit can be
        /// words, paragraphs and other units. The return value is the number of characters the
        /// story lost.
        /// </summary>
        public int Delete(ref object Unit, ref object Count)
        {
            int s = R.S, e = R.E, n = R.St.Count, k = Util.Omitido(Count) ? 1 : Convert.ToInt32(Count);
            if (s == e) { if (k < 0) s += k; else e += k; } // collapsed: the characters after it (before it when Count < 0)
            R.St.Delete(s, e);
            return n - R.St.Count;
        }
        public void TypeText(string Text)
        {
            if (R.S < R.E) R.St.Delete(R.S, R.E);
            R.St.InsertText(R.S, Text);
        }
        public void TypeParagraph() => TypeText("\r");
        /// <summary>
        /// Only column breaks and continuous section breaks are built here, and any other
        /// WdBreakType value throws. Word also accepts page, line and the other section break
        /// types.
        /// </summary>
        public void InsertBreak(ref object Type)
        {
            int t = Convert.ToInt32(Type);
            if (R.S < R.E) R.St.Delete(R.S, R.E);
            Ch c;
            if (t == (int)WdBreakType.wdColumnBreak) c = new Ch('\x0E');
            else if (t == (int)WdBreakType.wdSectionBreakContinuous)
            {
                if (!R.St.EsPrincipal || R.S < R.St.Count && R.St.Chars[R.S].Cell != null) throw Util.Error("No se puede insertar un salto de sección aquí.");
                // The text before the break becomes a new section with this section's setup and headers; this one keeps
                // going after the break, its headers and footers linked to the previous ones, as Word does.
                var actual = doc.SeccionEn(R.S);
                var nueva = new SectionInfo(false) { DiffFirst = actual.DiffFirst, Columns = actual.Columns, HF = actual.HF };
                foreach (var hf in nueva.HF) if (hf.Story != null) hf.Story.Owner = nueva;
                actual.HF = new SectionInfo(true).HF;
                c = new Ch('\f', nueva);
            }
            else throw Util.Error("Tipo de salto no válido.");
            R.St.Insert(R.S, new[] { c });
        }
        /// <summary>A selection that starts inside a field and reaches past its end starts after that field.</summary>
        public void SetRange(int Start, int End)
        {
            R.Set(Start, End);
            if (R.S < R.E)
                foreach (var f in R.St.FieldsIn(0, R.S))
                {
                    int fe = R.St.Find(f, Story.FE);
                    if (R.S > R.St.Find(f, Story.FB) && R.S <= fe && fe < R.E) R.Set(fe + 1, R.E);
                }
        }
    }

    sealed class FieldsImpl : Fields
    {
        readonly Story st; readonly int a, b;
        internal FieldsImpl(Story st, int a, int b) { this.st = st; this.a = a; this.b = b; }
        public IEnumerator GetEnumerator() => st.FieldsIn(a, b).GetEnumerator();
        public Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting)
        {
            var r = Range as RangeImpl ?? throw Util.Error("Rango no válido.");
            int tipo = Util.Omitido(Type) ? -1 : Convert.ToInt32(Type);
            string texto = Util.Cadena(Text);
            if (tipo != -1) texto = (FieldImpl.Palabras.FirstOrDefault(p => p.Value == tipo).Key ?? throw Util.Error("Tipo de campo no admitido.")) + " " + texto;
            bool formato = !Util.Omitido(PreserveFormatting) && Convert.ToBoolean(PreserveFormatting);
            return r.St.AddField(r, " " + texto + (formato ? " \\* MERGEFORMAT " : " "), null);
        }
    }

    sealed class FieldImpl : Field
    {
        internal static readonly Dictionary<string, int> Palabras = new Dictionary<string, int>
        { ["MERGEFIELD"] = 59, ["HYPERLINK"] = 88, ["PAGE"] = 33, ["NUMPAGES"] = 26, ["DATE"] = 31, ["IF"] = 7, ["REF"] = 3, ["DOCPROPERTY"] = 85 };
        readonly Story st;
        internal FieldImpl(Story st) { this.st = st; }
        int Inicio { get { int i = st.Find(this, Story.FB); return i >= 0 ? i : throw Util.Error("El objeto se ha eliminado."); } }
        internal int FinCodigo() { int s = st.Find(this, Story.FS); return s >= 0 ? s : st.Find(this, Story.FE); }
        string Codigo => st.Raw(Inicio + 1, FinCodigo());

        /// <summary>The result Word shows for a field without a data source: «name» for a merge field.</summary>
        internal static string Resultado(string codigo)
        {
            var c = codigo.Trim();
            if (!c.StartsWith("MERGEFIELD", StringComparison.OrdinalIgnoreCase)) return "";
            c = c.Substring(10);
            int k = c.IndexOf('\\');
            c = (k >= 0 ? c.Substring(0, k) : c).Trim();
            if (c.Length > 2 && c[0] == '"' && c[c.Length - 1] == '"') c = c.Substring(1, c.Length - 2);
            return "«" + c + "»";
        }

        public WdFieldType Type
        {
            get
            {
                var w = Codigo.Trim().Split(' ')[0].ToUpperInvariant();
                return (WdFieldType)(Palabras.TryGetValue(w, out int t) ? t : -1);
            }
        }
        public Range Code => new RangeImpl(st, Inicio + 1, FinCodigo());
        public Range Result
        {
            get
            {
                int s = st.Find(this, Story.FS), e = st.Find(this, Story.FE);
                return new RangeImpl(st, s >= 0 ? s + 1 : e, e);
            }
        }
        public WdFieldKind Kind => st.Find(this, Story.FS) >= 0 ? WdFieldKind.wdFieldKindWarm : WdFieldKind.wdFieldKindNone;
        public int Index { get { int i = Inicio; return st.FieldsIn(0, i + 1).Count; } }
        public void Delete() => st.Delete(Inicio, st.Find(this, Story.FE) + 1);
        /// <summary>
        /// Only MERGEFIELD fields get a new result, and every other type returns true with its
        /// result unchanged. Word recomputes fields such as PAGE or DATE when they are updated.
        /// </summary>
        public bool Update()
        {
            if (Type != WdFieldType.wdFieldMergeField) return true;
            int s = st.Find(this, Story.FS);
            if (s < 0) st.Insert(s = st.Find(this, Story.FE), new[] { new Ch(Story.FS, this) });
            st.DeleteRaw(s + 1, st.Find(this, Story.FE));
            st.InsertText(s + 1, Resultado(Codigo));
            return true;
        }
    }

    sealed class TablesImpl : Tables
    {
        readonly Story st; readonly int a, b;
        internal TablesImpl(Story st, int a, int b) { this.st = st; this.a = a; this.b = b; }
        public int Count => st.TablesIn(a, b).Count;
        public Table this[int Index]
        {
            get
            {
                var l = st.TablesIn(a, b);
                if (Index < 1 || Index > l.Count) throw Util.Error("El miembro de la colección solicitado no existe.");
                return new TableImpl(st, l[Index - 1]);
            }
        }
        public IEnumerator GetEnumerator() => st.TablesIn(a, b).Select(t => new TableImpl(st, t)).GetEnumerator();
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            var r = Range as RangeImpl ?? throw Util.Error("Rango no válido.");
            return r.St.AddTable(r, NumRows, NumColumns, Util.Omitido(AutoFitBehavior) ? WdAutoFitBehavior.wdAutoFitFixed : (WdAutoFitBehavior)Convert.ToInt32(AutoFitBehavior));
        }
    }

    sealed class TableImpl : Table
    {
        readonly Story st; internal readonly TableInfo T;
        internal TableImpl(Story st, TableInfo t) { this.st = st; T = t; }
        public Range Range { get { st.TableSpan(T, out int s, out int e); return new RangeImpl(st, s, e); } }
        /// <summary>Row and column from 1; a column counts the row's cells, not those covered by a vertical merge.</summary>
        internal List<List<CellInfo>> Filas() => st.Rows(T);
        public Cell Cell(int Row, int Column)
        {
            var filas = st.Rows(T);
            var celdas = Row >= 1 && Row <= filas.Count ? filas[Row - 1].Where(c => c.VMerge != 2).ToList() : new List<CellInfo>();
            if (Column < 1 || Column > celdas.Count) throw Util.Error("El miembro de la colección solicitado no existe.");
            return new CellImpl(st, celdas[Column - 1]);
        }
        public void AutoFitBehavior(WdAutoFitBehavior Behavior) { T.Fit = Behavior; st.AutoFit(T); }
        public WdPreferredWidthType PreferredWidthType { get => T.WidthType; set => T.WidthType = value; }
        public Shading Shading => T.Shading;
        public Rows Rows => new RowsImpl(this);
        public Columns Columns => new ColumnsImpl(T);
    }

    sealed class RowsImpl : Rows
    {
        readonly TableImpl t;
        internal RowsImpl(TableImpl t) { this.t = t; }
        public Row this[int Index] => new RowImpl(t, Index);
        public IEnumerator GetEnumerator() => Enumerable.Range(1, t.Filas().Count).Select(i => new RowImpl(t, i)).GetEnumerator();
    }

    sealed class RowImpl : Row, Cells
    {
        readonly TableImpl t; readonly int fila;
        internal RowImpl(TableImpl t, int fila) { this.t = t; this.fila = fila; }
        public Cells Cells => this;
        public Cell this[int Index] => t.Cell(fila, Index);
        public int Count => t.Filas()[fila - 1].Count(c => c.VMerge != 2);
    }

    sealed class ColumnsImpl : Columns
    {
        readonly TableInfo t;
        internal ColumnsImpl(TableInfo t) { this.t = t; }
        public Column this[int Index] => Index >= 1 && Index <= t.Widths.Count ? new ColumnImpl(t, Index - 1) : throw Util.Error("El miembro de la colección solicitado no existe.");
    }

    sealed class ColumnImpl : Column
    {
        readonly TableInfo t; readonly int i;
        internal ColumnImpl(TableInfo t, int i) { this.t = t; this.i = i; }
        public float Width => t.Widths[i];
        /// <summary>wdAdjustFirstColumn takes the change from the next column, so the table keeps its width.</summary>
        public void SetWidth(float ColumnWidth, WdRulerStyle RulerStyle)
        {
            // Only wdAdjustFirstColumn changes a second column; every other ruler style changes
            // just this width. Word also redistributes widths for wdAdjustProportional and
            // wdAdjustSameWidth.
            float d = ColumnWidth - t.Widths[i];
            t.Widths[i] = ColumnWidth;
            if (RulerStyle == WdRulerStyle.wdAdjustFirstColumn && i + 1 < t.Widths.Count) t.Widths[i + 1] = Math.Max(1, t.Widths[i + 1] - d);
        }
    }

    sealed class CellImpl : Cell
    {
        readonly Story st; readonly CellInfo c;
        internal CellImpl(Story st, CellInfo c) { this.st = st; this.c = c; }
        public Range Range { get { st.CellSpan(c, out int s, out int m); return new RangeImpl(st, s, m + 1); } }
        public Shading Shading => c.Shading;
        public float TopPadding { get => c.Top; set => c.Top = value; }
        public float BottomPadding { get => c.Bottom; set => c.Bottom = value; }
        public float LeftPadding { get => c.Left; set => c.Left = value; }
        public float RightPadding { get => c.Right; set => c.Right = value; }
        public bool WordWrap { get => c.WordWrap; set => c.WordWrap = value; }
        public bool FitText { get => c.FitText; set => c.FitText = value; }
        public void Merge(Cell MergeTo) => st.Merge(c, (MergeTo as CellImpl)?.c ?? throw Util.Error("Celda no válida."));
        public WdCellVerticalAlignment VerticalAlignment { get => c.VAlign; set => c.VAlign = value; }
    }

    sealed class ShadingImpl : Shading
    {
        public WdColor BackgroundPatternColor { get; set; } = WdColor.wdColorAutomatic;
        public WdColor ForegroundPatternColor { get; set; } = WdColor.wdColorAutomatic;
        public WdTextureIndex Texture { get; set; }
        internal ShadingImpl Copia() => (ShadingImpl)MemberwiseClone();
    }

    sealed class FontImpl : _Font
    {
        readonly RangeImpl r;
        internal FontImpl(RangeImpl r) { this.r = r; }
        /// <summary>
        /// Mixed formatting reads as the value at the range's first character, unlike Word, which
        /// gives wdUndefined for Size or Bold and an empty Name when the range mixes values.
        /// </summary>
        Fmt Actual => r.St.Chars[Math.Min(r.S, r.St.Count - 1)].F;
        void Poner(Action<Fmt> cambio) { for (int i = r.S; i < r.E && i < r.St.Count; i++) r.St.Chars[i].F = r.St.Chars[i].F.With(cambio); r.St.Doc.Touch(); }
        public string Name { get => Actual.Name; set => Poner(f => f.Name = value); }
        public float Size { get => Actual.Size; set => Poner(f => f.Size = value); }
        public int Bold { get => Actual.Bold; set => Poner(f => f.Bold = value != 0 ? 1 : 0); }
    }

    /// <summary>Alignment of every paragraph the range touches (kept on each paragraph's end mark).</summary>
    sealed class ParaFmtImpl : _ParagraphFormat, Paragraphs
    {
        readonly RangeImpl r;
        internal ParaFmtImpl(RangeImpl r) { this.r = r; }
        IEnumerable<Ch> Marcas()
        {
            for (int i = r.S; i < r.St.Count; i++)
                if (r.St.Chars[i].FinParrafo) { yield return r.St.Chars[i]; if (i >= r.E - 1) yield break; }
        }
        public WdParagraphAlignment Alignment
        {
            // A range with mixed alignments reads as the first touched paragraph's value, unlike
            // Word, which gives wdUndefined.
            get => Marcas().FirstOrDefault()?.F.Align ?? WdParagraphAlignment.wdAlignParagraphLeft;
            set { foreach (var c in Marcas().ToList()) c.F = c.F.With(f => f.Align = value); r.St.Doc.Touch(); }
        }
    }

    sealed class InlineShapesImpl : InlineShapes
    {
        readonly RangeImpl r;
        internal InlineShapesImpl(RangeImpl r) { this.r = r; }
        /// <summary>Reads the picture file at once (the caller deletes it right after) and puts it in place of the range.</summary>
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            // LinkToFile and SaveWithDocument are ignored and the bytes are always embedded,
            // unlike Word, where LinkToFile true makes the picture link to the file. The returned
            // shape exposes nothing about the inserted picture.
            var pic = new PictureInfo { Bytes = File.ReadAllBytes(FileName), Name = Path.GetFileName(FileName) };
            var en = Range as RangeImpl ?? r;
            if (en.S < en.E) en.St.Delete(en.S, en.E);
            en.St.Insert(en.S, new[] { new Ch(Story.Imagen, pic) });
            return new InlineShapeImpl();
        }
    }
    sealed class InlineShapeImpl : InlineShape { }

    sealed class HyperlinksImpl : Hyperlinks
    {
        /// <summary>Replaces the anchor by a HYPERLINK field that shows TextToDisplay.</summary>
        public Hyperlink Add(object Anchor, ref object Address, ref object SubAddress, ref object ScreenTip, ref object TextToDisplay, ref object Target)
        {
            // ScreenTip and Target are ignored and never reach the field code, unlike Word, which
            // keeps them on the hyperlink. The returned Hyperlink exposes nothing about the new
            // field.
            var r = Anchor as RangeImpl ?? throw Util.Error("Rango no válido.");
            string dir = Util.Cadena(Address), sub = Util.Cadena(SubAddress), texto = Util.Cadena(TextToDisplay);
            if (texto == "") texto = r.S < r.E ? r.Text : dir;
            r.St.AddField(r, " HYPERLINK " + (dir != "" ? "\"" + dir + "\" " : "") + (sub != "" ? "\\l \"" + sub + "\" " : ""), texto);
            return new HyperlinkImpl();
        }
    }
    sealed class HyperlinkImpl : Hyperlink { }

    sealed class SectionsImpl : Sections
    {
        readonly DocumentImpl doc; readonly Func<List<SectionInfo>> lista;
        internal SectionsImpl(DocumentImpl doc, Func<List<SectionInfo>> lista) { this.doc = doc; this.lista = lista; }
        public int Count => lista().Count;
        public Section this[int Index]
        {
            get
            {
                var l = lista();
                if (Index < 1 || Index > l.Count) throw Util.Error("El miembro de la colección solicitado no existe.");
                return new SectionImpl(doc, l[Index - 1]);
            }
        }
        public Section First => this[1];
        public IEnumerator GetEnumerator() => lista().Select(s => new SectionImpl(doc, s)).ToList().GetEnumerator();
    }

    sealed class SectionImpl : Section
    {
        readonly DocumentImpl doc; readonly SectionInfo si;
        internal SectionImpl(DocumentImpl doc, SectionInfo si) { this.doc = doc; this.si = si; }
        public int Index { get { int i = doc.Secciones().IndexOf(si); return i >= 0 ? i + 1 : throw Util.Error("La sección se ha eliminado."); } }
        public Range Range { get { doc.SectionSpan(si, out int a, out int b); return new RangeImpl(doc.Main, a, b); } }
        public HeadersFooters Headers => new HFsImpl(doc, si, 0);
        public HeadersFooters Footers => new HFsImpl(doc, si, 3);
        public PageSetup PageSetup => new PageSetupImpl(doc, si);
    }

    sealed class HFsImpl : HeadersFooters
    {
        readonly DocumentImpl doc; readonly SectionInfo si; readonly int primero;
        internal HFsImpl(DocumentImpl doc, SectionInfo si, int primero) { this.doc = doc; this.si = si; this.primero = primero; }
        public HeaderFooter this[WdHeaderFooterIndex Index]
            => Index >= WdHeaderFooterIndex.wdHeaderFooterPrimary && Index <= WdHeaderFooterIndex.wdHeaderFooterEvenPages
               ? new HFImpl(doc, si, primero + (int)Index - 1) : throw Util.Error("El miembro de la colección solicitado no existe.");
        public IEnumerator GetEnumerator() => Enumerable.Range(0, 3).Select(i => new HFImpl(doc, si, primero + i)).GetEnumerator();
    }

    sealed class HFImpl : HeaderFooter
    {
        readonly DocumentImpl doc; readonly SectionInfo si; readonly int slot;
        internal HFImpl(DocumentImpl doc, SectionInfo si, int slot) { this.doc = doc; this.si = si; this.slot = slot; }
        public Range Range { get { var st = doc.HFStory(si, slot); return new RangeImpl(st, 0, st.Count); } }
        public WdHeaderFooterIndex Index => (WdHeaderFooterIndex)(slot % 3 + 1);
        public bool IsHeader => slot < 3;
        public bool LinkToPrevious { get => doc.Secciones().IndexOf(si) > 0 && si.HF[slot].Link; set => doc.SetLink(si, slot, value); }
    }

    sealed class PageSetupImpl : PageSetup, TextColumns
    {
        readonly DocumentImpl doc; readonly SectionInfo si;
        internal PageSetupImpl(DocumentImpl doc, SectionInfo si) { this.doc = doc; this.si = si; }
        /// <summary>Document-wide in Word (one setting for every section); -1 true, 0 false.</summary>
        public int OddAndEvenPagesHeaderFooter { get => doc.OddEven; set { doc.OddEven = value != 0 ? -1 : 0; doc.Touch(); } }
        public int DifferentFirstPageHeaderFooter { get => si.DiffFirst; set { si.DiffFirst = value != 0 ? -1 : 0; doc.Touch(); } }
        public TextColumns TextColumns => this;
        /// <summary>
        /// Width, Spacing and EvenlySpaced are ignored, and only the section's column count grows.
        /// Word applies the given width and spacing to the new column, and the returned TextColumn
        /// here carries none of them.
        /// </summary>
        public TextColumn Add(ref object Width, ref object Spacing, ref object EvenlySpaced) { si.Columns++; doc.Touch(); return new TextColumnImpl(); }
    }
    sealed class TextColumnImpl : TextColumn { }

    sealed class WindowImpl : Window, Pane, View
    {
        readonly DocumentImpl doc; WdSeekView seek;
        internal WindowImpl(DocumentImpl doc) { this.doc = doc; }
        public View View => this;
        public Pane ActivePane => this;
        public WdViewType Type { get; set; } = WdViewType.wdPrintView;
        /// <summary>
        /// Only wdSeekMainDocument moves the selection (back to the main text). Word also moves the
        /// insertion point into the header or footer when a header or footer view is chosen, but
        /// here that value is only stored.
        /// </summary>
        public WdSeekView SeekView { get => seek; set { seek = value; if (value == WdSeekView.wdSeekMainDocument) doc.Sel.VolverAlTexto(); } }
        public WdSpecialPane SplitSpecial { get; set; }
    }

    sealed class OptionsImpl : Options { public bool Pagination { get; set; } = true; }
}

namespace Microsoft.Office.Core
{
    using System.Collections.Generic;
    using System.Linq;

    sealed class DocumentPropertiesImpl : DocumentProperties
    {
        internal readonly List<DocumentPropertyImpl> Lista = new List<DocumentPropertyImpl>();
        public int Count => Lista.Count;
        /// <summary>By position from 1, or by name.</summary>
        public DocumentProperty this[object Index]
        {
            get
            {
                var p = Index is string n ? Lista.FirstOrDefault(x => string.Equals(x.Name, n, System.StringComparison.OrdinalIgnoreCase))
                    : System.Convert.ToInt32(Index) is int i && i >= 1 && i <= Lista.Count ? Lista[i - 1] : null;
                return p ?? throw new System.ArgumentException("Valor no válido.");
            }
        }
    }

    sealed class DocumentPropertyImpl : DocumentProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
