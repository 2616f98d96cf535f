// Stand-in for Microsoft Word: the in-memory document behind the interop interfaces. Each story (main text, each
// header/footer) is a list of characters in Word's own positions: field begin/separator/end, cell and row ends,
// section breaks and pictures are characters of the story, as in Word.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    sealed class Fmt
    {
        public string Name = "Calibri"; public float Size = 11; public int Bold; public WdParagraphAlignment Align;
        public Fmt With(Action<Fmt> cambio) { var f = (Fmt)MemberwiseClone(); cambio(f); return f; }
    }

    /// <summary>One position of a story. Tag: the field (field marks), the section (section break), the table (row end), the picture.</summary>
    sealed class Ch
    {
        public char C; public object Tag; public CellInfo Cell; public Fmt F;
        public Ch(char c, object tag = null, CellInfo cell = null, Fmt f = null) { C = c; Tag = tag; Cell = cell; F = f; }
        public bool FinParrafo => C == '\r' || C == Story.Celda || C == '\f' && Tag is SectionInfo;
    }

    sealed class TableInfo { public List<float> Widths = new List<float>(); public WdPreferredWidthType WidthType = WdPreferredWidthType.wdPreferredWidthAuto; public ShadingImpl Shading = new ShadingImpl(); public WdAutoFitBehavior Fit; }
    sealed class CellInfo
    {
        public TableInfo T; public int Span = 1, VMerge; // VMerge: 0 none, 1 first cell of a vertical merge, 2 covered
        public ShadingImpl Shading = new ShadingImpl(); public float Top, Bottom, Left = 5.4f, Right = 5.4f; public bool WordWrap = true, FitText;
        public WdCellVerticalAlignment VAlign;
        public CellInfo Copia(TableInfo t) { var c = (CellInfo)MemberwiseClone(); c.T = t; c.Shading = Shading.Copia(); return c; }
    }
    sealed class PictureInfo { public byte[] Bytes; public string Name; }
    sealed class HFInfo { public Story Story; public bool Link; }
    sealed class SectionInfo
    {
        public int DiffFirst, Columns = 1; public HFInfo[] HF = new HFInfo[6]; // 0..2 headers, 3..5 footers (WdHeaderFooterIndex - 1)
        public SectionInfo(bool link) { for (int i = 0; i < 6; i++) HF[i] = new HFInfo { Link = link }; }
    }

    static class Util
    {
        public static bool Omitido(object o) => o == null || o is System.Reflection.Missing;
        public static string Cadena(object o) => Omitido(o) ? "" : Convert.ToString(o);
        /// <summary>
        /// Every error this stub raises through Error carries this same HRESULT, whatever went
        /// wrong, while Word gives different error numbers for different faults; code that tells
        /// errors apart by ErrorCode sees one value here.
        /// </summary>
        public static COMException Error(string msg) => new COMException(msg, unchecked((int)0x800A1066));
        public static List<Ch> Caracteres(string texto)
        {
            return (texto ?? "").Replace("\r\n", "\r").Replace('\n', '\r').Where(c => c != '\a').Select(c => new Ch(c)).ToList();
        }
    }

    /// <summary>A story: the main text or one header/footer. Keeps the live ranges and moves them on every edit.</summary>
    sealed class Story
    {
        public const char FB = '\x13', FS = '\x14', FE = '\x15', Celda = '\a', Fila = '\uE000', Imagen = '\uE001';
        public readonly DocumentImpl Doc; public readonly List<Ch> Chars = new List<Ch>();
        public SectionInfo Owner; public int Slot = -1; // header/footer slot of Owner; -1 = main text
        readonly List<WeakReference> rangos = new List<WeakReference>();
        public Story(DocumentImpl doc) { Doc = doc; }
        public int Count => Chars.Count;
        public bool EsPrincipal => Slot < 0;
        public void Track(RangeImpl r) { rangos.Add(new WeakReference(r)); }
        List<RangeImpl> Vivos() { rangos.RemoveAll(w => !w.IsAlive); return rangos.Select(w => w.Target as RangeImpl).Where(r => r != null).ToList(); }

        public static TableInfo TableOf(Ch c) => c.Cell?.T ?? (c.C == Fila ? (TableInfo)c.Tag : null);
        int version, versionIndice = -1; Dictionary<(object, char), int> indice;
        /// <summary>Position of the mark c of tag (a field's begin/separator/end...), or -1.</summary>
        public int Find(object tag, char c)
        {
            if (versionIndice != version)
            {
                indice = new Dictionary<(object, char), int>();
                for (int i = 0; i < Count; i++) if (Chars[i].Tag != null) indice[(Chars[i].Tag, Chars[i].C)] = i;
                versionIndice = version;
            }
            return tag != null && indice.TryGetValue((tag, c), out int k) ? k : -1;
        }

        /// <summary>Inserts at p. The selection, when at p, moves after the new text; other ranges at p stay in front.</summary>
        public int Insert(int p, IList<Ch> items, bool fueraDeTabla = false)
        {
            p = Math.Max(0, Math.Min(p, Count - 1));
            var sig = Chars[p]; var ant = p > 0 ? Chars[p - 1] : null;
            if (sig.C == Fila) throw Util.Error("No se puede insertar en la marca de fin de fila.");
            var celda = fueraDeTabla ? null : sig.Cell;
            var fmt = ant != null && !ant.FinParrafo ? ant.F : sig.F;
            var fin = Chars.Skip(p).FirstOrDefault(c => c.FinParrafo);
            foreach (var c in items)
            {
                if (c.Cell == null && c.C != Fila) c.Cell = celda;
                if (c.F == null) c.F = c.FinParrafo && fin != null ? fmt.With(f => f.Align = fin.F.Align) : fmt;
            }
            Chars.InsertRange(p, items);
            int n = items.Count; version++;
            foreach (var r in Vivos())
            {
                if (r.S > p || r.S == p && r.Sel) r.S += n;
                if (r.E > p || r.E == p && r.Sel) r.E += n;
            }
            Doc.Touch();
            return p;
        }

        public int InsertText(int p, string texto) { var l = Util.Caracteres(texto); Insert(p, l); return l.Count; }

        void RemoveAt(int i)
        {
            Chars.RemoveAt(i); version++;
            foreach (var r in Vivos()) { if (r.S > i) r.S--; if (r.E > i) r.E--; }
        }

        bool Protegido(int i, List<TableInfo> enteras) => (Chars[i].C == Celda || Chars[i].C == Fila) && !enteras.Contains(TableOf(Chars[i])) || i == Count - 1;

        /// <summary>Deletes [a,b) widened to whole fields; the story's last paragraph mark and the cell/row ends of tables not wholly inside stay.</summary>
        public void Delete(int a, int b)
        {
            a = Math.Max(0, a); b = Math.Min(b, Count);
            for (bool crece = true; crece;)
            {
                crece = false;
                for (int i = a; i < b; i++)
                {
                    var c = Chars[i];
                    if (c.C != FB && c.C != FS && c.C != FE) continue;
                    int fb = Find(c.Tag, FB), fe = Find(c.Tag, FE);
                    if (fb < 0 || fe < 0) continue;
                    if (fb < a) { a = fb; crece = true; }
                    if (fe + 1 > b) { b = fe + 1; crece = true; }
                }
            }
            DeleteRaw(a, b);
        }

        public void DeleteRaw(int a, int b)
        {
            var enteras = TablesIn(a, b).Where(t => { TableSpan(t, out int ts, out int te); return ts >= a && te <= b; }).ToList();
            for (int i = Math.Min(b, Count) - 1; i >= a; i--) if (!Protegido(i, enteras)) RemoveAt(i);
            Doc.Touch();
        }

        /// <summary>The text as Word shows it with field codes hidden: fields by their result, cell and row ends as "\r\a".</summary>
        public string Text(int a, int b, List<int> posiciones = null)
        {
            var sb = new StringBuilder();
            for (int i = Math.Max(0, a); i < b && i < Count; i++)
            {
                var c = Chars[i];
                switch (c.C)
                {
                    case FB: int s = Find(c.Tag, FS); i = Math.Max(i, s >= 0 ? s : Find(c.Tag, FE)); break;
                    case FS: case FE: break;
                    case Celda: if (c.Cell.VMerge != 2) sb.Append("\r\a"); break;
                    case Fila: sb.Append("\r\a"); break;
                    case Imagen: sb.Append('/'); break;
                    default: sb.Append(c.C); break;
                }
                while (posiciones?.Count < sb.Length) posiciones.Add(i);
            }
            return sb.ToString();
        }

        public string Raw(int a, int b) => new string(Chars.Skip(a).Take(b - a).Select(c => c.C).ToArray());

        public List<FieldImpl> FieldsIn(int a, int b)
        {
            var l = new List<FieldImpl>();
            for (int i = Math.Max(0, a); i < b && i < Count; i++) if (Chars[i].C == FB) l.Add((FieldImpl)Chars[i].Tag);
            return l;
        }

        /// <summary>Tables that overlap [a,b); a collapsed range gives the table it is in.</summary>
        public List<TableInfo> TablesIn(int a, int b)
        {
            var l = new List<TableInfo>();
            for (int i = Math.Max(0, a); i < Math.Max(b, a + 1) && i < Count; i++)
            {
                var t = TableOf(Chars[i]);
                if (t != null && !l.Contains(t)) l.Add(t);
            }
            return l;
        }

        public void TableSpan(TableInfo t, out int ts, out int te)
        {
            ts = Chars.FindIndex(c => TableOf(c) == t);
            if (ts < 0) throw Util.Error("La tabla se ha eliminado.");
            te = Chars.FindLastIndex(c => TableOf(c) == t) + 1;
        }

        public List<List<CellInfo>> Rows(TableInfo t)
        {
            var filas = new List<List<CellInfo>>(); var fila = new List<CellInfo>();
            foreach (var c in Chars)
            {
                if (c.C == Celda && c.Cell.T == t) fila.Add(c.Cell);
                else if (c.C == Fila && c.Tag == t) { filas.Add(fila); fila = new List<CellInfo>(); }
            }
            return filas;
        }

        public void CellSpan(CellInfo ci, out int s, out int m)
        {
            m = Chars.FindIndex(c => c.C == Celda && c.Cell == ci);
            if (m < 0) throw Util.Error("La celda se ha eliminado.");
            for (s = m; s > 0 && Chars[s - 1].Cell == ci;) s--;
        }

        public bool EsInicioTabla(int p) => p < Count && TableOf(Chars[p]) != null && (p == 0 || TableOf(Chars[p - 1]) != TableOf(Chars[p]));

        public FieldImpl AddField(RangeImpl r, string codigo, string resultado)
        {
            if (r.S < r.E) Delete(r.S, r.E);
            int p = Math.Min(r.S, Count - 1);
            foreach (var f in FieldsIn(0, p))
                if (p > Find(f, FB) && p <= f.FinCodigo()) throw Util.Error("No se puede insertar un campo dentro del código de otro campo.");
            var campo = new FieldImpl(this);
            var l = new List<Ch> { new Ch(FB, campo) };
            l.AddRange(Util.Caracteres(codigo)); l.Add(new Ch(FS, campo));
            l.AddRange(Util.Caracteres(resultado ?? FieldImpl.Resultado(codigo))); l.Add(new Ch(FE, campo));
            Insert(p, l);
            return campo;
        }

        public TableImpl AddTable(RangeImpl r, int filas, int columnas, WdAutoFitBehavior ajuste)
        {
            if (filas < 1 || columnas < 1 || filas > 32767 || columnas > 63) throw Util.Error("El número está fuera del intervalo permitido.");
            if (r.S < r.E) Delete(r.S, r.E);
            int p = Math.Min(r.S, Count - 1);
            if (TableOf(Chars[p]) != null) throw Util.Error("No se puede insertar una tabla dentro de otra tabla.");
            if (p > 0 && !Chars[p - 1].FinParrafo && Chars[p - 1].C != Fila) { Insert(p, new[] { new Ch('\r') }); p++; }
            var t = new TableInfo { Fit = ajuste, Widths = Enumerable.Repeat(AnchoPagina / columnas, columnas).ToList() };
            var l = new List<Ch>();
            for (int i = 0; i < filas; i++)
            {
                for (int j = 0; j < columnas; j++) l.Add(new Ch(Celda, null, new CellInfo { T = t }));
                l.Add(new Ch(Fila, t));
            }
            Insert(p, l);
            return new TableImpl(this, t);
        }

        /// <summary>
        /// Stands for the text width of every page, in points, whatever the section; Word works
        /// from each section's own page width less its margins. With 3 columns, AddTable starts
        /// each column at 425 / 3 ≈ 141.67 points.
        /// </summary>
        public const float AnchoPagina = 425f;

        public void AutoFit(TableInfo t)
        {
            if (t.Fit == WdAutoFitBehavior.wdAutoFitContent)
            {
                var w = t.Widths.Select(x => 12f).ToList();
                foreach (var fila in Rows(t))
                {
                    int g = 0;
                    foreach (var c in fila)
                    {
                        CellSpan(c, out int s, out int m);
                        // Content autofit here only estimates widths: 6 points per character of
                        // the cell's longest line plus its left and right padding, at least 12
                        // points, and only for cells spanning one column. Word measures the
                        // rendered text instead. For example, "abcd" with the default 5.4 paddings
                        // gives 4 × 6 + 10.8 = 34.8 points.
                        if (c.Span == 1 && g < w.Count) w[g] = Math.Max(w[g], Text(s, m).Split('\r').Max(x => x.Length) * 6f + c.Left + c.Right);
                        g += c.Span;
                    }
                }
                t.Widths = w;
            }
            else if (t.Fit == WdAutoFitBehavior.wdAutoFitWindow)
            {
                float total = t.Widths.Sum();
                // Window autofit scales the widths so they sum to the fixed 425 points, keeping
                // their proportions. For example, widths 100 and 300 become 106.25 and 318.75.
                // Word fits the table to the real page instead. A table whose widths sum to 0
                // keeps them.
                if (total > 0) t.Widths = t.Widths.Select(x => x * AnchoPagina / total).ToList();
            }
            Doc.Touch();
        }

        /// <summary>Merges a cell with another of the same row (side by side) or of the same column (one above the other), as Word does.</summary>
        public void Merge(CellInfo a, CellInfo b)
        {
            var filas = Rows(a.T);
            int fa = filas.FindIndex(f => f.Contains(a)), fb = filas.FindIndex(f => f.Contains(b));
            if (a == b || fb < 0) throw Util.Error("No se pueden combinar las celdas.");
            Func<int, CellInfo, int> col = (f, c) => filas[f].TakeWhile(x => x != c).Sum(x => x.Span);
            if (fa == fb)
            {
                int i0 = Math.Min(filas[fa].IndexOf(a), filas[fa].IndexOf(b)), i1 = Math.Max(filas[fa].IndexOf(a), filas[fa].IndexOf(b));
                var destino = filas[fa][i0];
                for (int k = i0 + 1; k <= i1; k++)
                {
                    var c = filas[fa][k];
                    Combinar(c, destino);
                    destino.Span += c.Span;
                    RemoveAt(Chars.FindIndex(x => x.C == Celda && x.Cell == c));
                }
            }
            else
            {
                int g = col(fa, a);
                if (g != col(fb, b) || a.Span != b.Span) throw Util.Error("No se pueden combinar las celdas.");
                int f0 = Math.Min(fa, fb), f1 = Math.Max(fa, fb);
                var destino = fa < fb ? a : b;
                destino.VMerge = 1;
                for (int f = f0 + 1; f <= f1; f++)
                {
                    var c = filas[f].FirstOrDefault(x => col(f, x) == g && x.Span == a.Span) ?? throw Util.Error("No se pueden combinar las celdas.");
                    Combinar(c, destino);
                    c.VMerge = 2;
                }
            }
            Doc.Touch();
        }

        void Combinar(CellInfo origen, CellInfo destino)
        {
            CellSpan(origen, out int s, out int m);
            if (m == s) return;
            var l = Chars.GetRange(s, m - s);
            CellSpan(destino, out int ds, out int dm);
            if (dm > ds) l.Insert(0, new Ch('\r'));
            foreach (var c in l.Skip(dm > ds ? 1 : 0)) { RemoveAt(Chars.IndexOf(c)); }
            CellSpan(destino, out ds, out dm);
            foreach (var c in l) c.Cell = destino;
            Insert(dm, l);
        }

        /// <summary>A copy of this story's text with new fields, tables and cells (unlinking a header from the previous one).</summary>
        public Story Copia(SectionInfo owner, int slot)
        {
            var s = new Story(Doc) { Owner = owner, Slot = slot };
            var mapa = new Dictionary<object, object>();
            Func<object, object> nuevo = o => o == null ? null : mapa.TryGetValue(o, out var n) ? n : mapa[o] =
                o is FieldImpl ? new FieldImpl(s) : o is TableInfo t ? new TableInfo { Widths = t.Widths.ToList(), WidthType = t.WidthType, Fit = t.Fit, Shading = t.Shading.Copia() } : o;
            foreach (var c in Chars)
                s.Chars.Add(new Ch(c.C, nuevo(c.Tag), c.Cell == null ? null : (CellInfo)(mapa.TryGetValue(c.Cell, out var x) ? x : mapa[c.Cell] = c.Cell.Copia((TableInfo)nuevo(c.Cell.T))), c.F));
            return s;
        }
    }

    /// <summary>A document open in the stand-in: its stories, sections, custom properties, selection and window.</summary>
    sealed class DocumentImpl : Document
    {
        internal readonly ApplicationClass App; internal readonly Story Main; internal SectionInfo Last = new SectionInfo(false);
        internal int OddEven; internal readonly Microsoft.Office.Core.DocumentPropertiesImpl Props = new Microsoft.Office.Core.DocumentPropertiesImpl();
        internal readonly SelectionImpl Sel; internal readonly WindowImpl Win; readonly string nombre;

        internal DocumentImpl(ApplicationClass app, string nombre)
        {
            App = app; this.nombre = nombre; Main = new Story(this);
            Sel = new SelectionImpl(this); Win = new WindowImpl(this);
        }

        internal void Touch() => App.Touch();
        internal Story NuevaStory(SectionInfo owner, int slot) { var s = new Story(this) { Owner = owner, Slot = slot }; s.Chars.Add(new Ch('\r', null, null, new Fmt())); return s; }

        internal List<SectionInfo> Secciones()
        {
            var l = Main.Chars.Where(c => c.C == '\f' && c.Tag is SectionInfo).Select(c => (SectionInfo)c.Tag).ToList();
            l.Add(Last);
            return l;
        }

        internal void SectionSpan(SectionInfo si, out int a, out int b)
        {
            a = 0;
            for (int i = 0; i < Main.Count; i++)
            {
                if (Main.Chars[i].C != '\f' || !(Main.Chars[i].Tag is SectionInfo)) continue;
                if (Main.Chars[i].Tag == si) { b = i + 1; return; }
                a = i + 1;
            }
            if (si != Last) throw Util.Error("La sección se ha eliminado.");
            b = Main.Count;
        }

        internal SectionInfo SeccionEn(int p)
        {
            for (int i = Math.Max(0, p); i < Main.Count; i++) if (Main.Chars[i].C == '\f' && Main.Chars[i].Tag is SectionInfo s) return s;
            return Last;
        }

        /// <summary>The story a section's header/footer shows: its own, or the previous section's while linked.</summary>
        internal Story HFStory(SectionInfo si, int slot)
        {
            var secs = Secciones(); int i = secs.IndexOf(si);
            if (i < 0) throw Util.Error("La sección se ha eliminado.");
            while (i > 0 && secs[i].HF[slot].Link) i--;
            var hf = secs[i].HF[slot];
            return hf.Story ?? (hf.Story = NuevaStory(secs[i], slot));
        }

        internal void SetLink(SectionInfo si, int slot, bool link)
        {
            int i = Secciones().IndexOf(si);
            if (i <= 0 || si.HF[slot].Link == link) return;
            if (!link) si.HF[slot].Story = HFStory(Secciones()[i - 1], slot).Copia(si, slot);
            si.HF[slot].Link = link;
            Touch();
        }

        public object CustomDocumentProperties => Props;
        public string FullName => nombre;
        public string Name => Path.GetFileName(nombre);
        public Fields Fields => new FieldsImpl(Main, 0, int.MaxValue);
        public Sections Sections => new SectionsImpl(this, Secciones);
        public Hyperlinks Hyperlinks => new HyperlinksImpl();
        public Window ActiveWindow => Win;
        public Range Content => new RangeImpl(Main, 0, Main.Count);
        public Range Range(ref object Start, ref object End)
            => new RangeImpl(Main, Util.Omitido(Start) ? 0 : Convert.ToInt32(Start), Util.Omitido(End) ? Main.Count : Convert.ToInt32(End));
        public void Activate() => App.Activar(this);
        public void Close() => App.Cerrar(this);
    }

    /// <summary>The Word application as the host hands it to the add-in: open documents, the active one and its selection.</summary>
    public class ApplicationClass : Application
    {
        internal readonly List<DocumentImpl> Docs = new List<DocumentImpl>();
        DocumentImpl activo; int nuevos; readonly OptionsImpl opciones = new OptionsImpl();

        /// <summary>Raised after every change of a document's content, and when documents are opened, activated or closed.</summary>
        public event EventHandler Changed;
        internal void Touch() => Changed?.Invoke(this, EventArgs.Empty);

        DocumentImpl Activo => activo ?? throw new COMException("Este comando no está disponible porque no hay ningún documento abierto.", unchecked((int)0x800A1098));
        public Document ActiveDocument => Activo;
        public Documents Documents => new DocumentsImpl(this);
        public Selection Selection => Activo.Sel;
        /// <summary>
        /// ScreenUpdating is only stored here. Setting it to false holds back no Changed event and
        /// no redraw, while in Word it stops the screen from updating until it is set back to true.
        /// </summary>
        public bool ScreenUpdating { get; set; } = true;
        public void ScreenRefresh() => Touch();
        /// <summary>
        /// Always reports "16.0" here, while Word reports the version actually installed.
        /// </summary>
        public string Version => "16.0";

        /// <summary>For the host: the Word position of each character of range.Text (both characters of "\r\a" give the mark's position).</summary>
        public int[] TextPositions(Range range)
        {
            var r = (RangeImpl)range; var l = new List<int>();
            r.St.Text(r.S, r.E, l);
            return l.ToArray();
        }
        /// <summary>For the host: the bytes of each inline picture of range (each '/' of range.Text), in order.</summary>
        public byte[][] Pictures(Range range)
        {
            var r = (RangeImpl)range;
            return r.St.Chars.Skip(r.S).Take(r.E - r.S).Where(c => c.C == Story.Imagen).Select(c => ((PictureInfo)c.Tag).Bytes).ToArray();
        }
        public Window ActiveWindow => Activo.Win;
        public Options Options => opciones;

        internal void Activar(DocumentImpl d) { activo = d; Touch(); }
        internal void Cerrar(DocumentImpl d)
        {
            Docs.Remove(d);
            BorrarPropietario(d);
            if (activo == d) activo = Docs.LastOrDefault();
            Touch();
        }

        internal Document Abrir(string fichero)
        {
            var ruta = Path.GetFullPath(fichero);
            var d = Docs.FirstOrDefault(x => string.Equals(x.FullName, ruta, StringComparison.OrdinalIgnoreCase));
            if (d == null)
            {
                if (!File.Exists(ruta)) throw new COMException("Lo sentimos, no encontramos el archivo " + ruta + ".", unchecked((int)0x800A1436));
                d = Docx.Abrir(this, ruta);
                Docs.Add(d);
                // Like Word, an open file has its hidden owner file "~$name" beside it while it is open.
                try { File.WriteAllText(Propietario(ruta), Environment.UserName); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            }
            Activar(d);
            return d;
        }

        /// <summary>Word's owner file name: a name of 8 or more characters before the extension loses its first two, one of 7 its first.</summary>
        static string Propietario(string ruta)
        {
            var n = Path.GetFileName(ruta); int l = Path.GetFileNameWithoutExtension(n).Length;
            return Path.Combine(Path.GetDirectoryName(ruta), "~$" + n.Substring(l <= 6 ? 0 : l == 7 ? 1 : 2));
        }
        static void BorrarPropietario(DocumentImpl d)
        {
            if (Path.IsPathRooted(d.FullName)) try { File.Delete(Propietario(d.FullName)); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        public ApplicationClass()
        {
            // Quitting Word removes the owner files of the documents still open.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Docs.ToList().ForEach(BorrarPropietario);
        }

        internal Document Nuevo()
        {
            var d = new DocumentImpl(this, "Documento" + ++nuevos);
            d.Main.Chars.Add(new Ch('\r', null, null, new Fmt()));
            Docs.Add(d);
            Activar(d);
            return d;
        }
    }

    sealed class DocumentsImpl : Documents
    {
        readonly ApplicationClass app;
        internal DocumentsImpl(ApplicationClass app) { this.app = app; }
        public int Count => app.Docs.Count;
        public Document this[object Index]
        {
            get
            {
                if (Index is string n) return app.Docs.FirstOrDefault(d => d.Name == n || d.FullName == n) ?? throw Util.Error("El miembro de la colección solicitado no existe.");
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > app.Docs.Count) throw Util.Error("El miembro de la colección solicitado no existe.");
                return app.Docs[i - 1];
            }
        }
        public Document Open(object FileName) => app.Abrir(Util.Cadena(FileName));
        public Document Add() => app.Nuevo();
        public IEnumerator GetEnumerator() => app.Docs.ToList().GetEnumerator();
    }
}
