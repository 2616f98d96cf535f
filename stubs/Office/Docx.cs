// Stand-in for Microsoft Word: opening a .docx into the in-memory document (through DocumentFormat.OpenXml).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using CP = DocumentFormat.OpenXml.CustomProperties;
using VT = DocumentFormat.OpenXml.VariantTypes;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    sealed class Docx
    {
        readonly DocumentImpl doc; readonly MainDocumentPart main;
        Story st; OpenXmlPart parte; CellInfo celda; int secciones;
        Stack<FieldImpl> campos = new Stack<FieldImpl>();

        Docx(DocumentImpl doc, MainDocumentPart main) { this.doc = doc; this.main = main; }

        internal static DocumentImpl Abrir(ApplicationClass app, string ruta)
        {
            var doc = new DocumentImpl(app, ruta);
            using (var wd = WordprocessingDocument.Open(ruta, false))
            {
                var main = wd.MainDocumentPart;
                var b = new Docx(doc, main);
                doc.OddEven = main.DocumentSettingsPart?.Settings?.GetFirstChild<EvenAndOddHeaders>() != null ? -1 : 0;
                var body = main.Document.Body;
                b.Leer(doc.Main, main, body.ChildElements);
                doc.Last = b.Seccion(body.GetFirstChild<SectionProperties>());
                if (wd.CustomFilePropertiesPart?.Properties != null)
                    foreach (var p in wd.CustomFilePropertiesPart.Properties.Elements<CP.CustomDocumentProperty>())
                        doc.Props.Lista.Add(new Microsoft.Office.Core.DocumentPropertyImpl { Name = p.Name?.Value, Value = Valor(p.FirstChild) });
            }
            return doc;
        }

        static object Valor(OpenXmlElement v)
        {
            switch (v)
            {
                case VT.VTInt32 i: return int.Parse(i.Text, CultureInfo.InvariantCulture);
                case VT.VTBool b: return b.Text == "true" || b.Text == "1";
                case VT.VTDouble d: return double.Parse(d.Text, CultureInfo.InvariantCulture);
                case VT.VTFileTime f: return DateTime.Parse(f.Text, CultureInfo.InvariantCulture);
                default: return v?.InnerText;
            }
        }

        void Leer(Story story, OpenXmlPart part, IEnumerable<OpenXmlElement> bloques)
        {
            st = story; parte = part; celda = null; campos = new Stack<FieldImpl>();
            foreach (var e in bloques) Bloque(e);
            while (campos.Count > 0) Poner(Story.FE, campos.Pop());
            if (st.Count == 0 || st.Chars[st.Count - 1].C != '\r') Poner('\r');
        }

        void Poner(char c, object tag = null, Fmt f = null) => st.Chars.Add(new Ch(c, tag, celda, f ?? new Fmt()));
        void Texto(string t, Fmt f) { foreach (var c in t ?? "") Poner(c, null, f); }

        void Bloque(OpenXmlElement e)
        {
            switch (e)
            {
                case Paragraph p:
                    Inline(p);
                    var pp = p.ParagraphProperties;
                    // Only direct justification is read. A paragraph whose alignment comes from
                    // its style is taken as left-aligned here, while Word resolves styles.
                    var fmt = new Fmt { Align = Alineacion(pp?.Justification?.Val) };
                    if (pp?.SectionProperties != null && celda == null && st.EsPrincipal) Poner('\f', Seccion(pp.SectionProperties), fmt);
                    else Poner('\r', null, fmt);
                    break;
                case W.Table t: Tabla(t); break;
                case SdtBlock sdt: foreach (var x in sdt.SdtContentBlock?.ChildElements ?? Enumerable.Empty<OpenXmlElement>()) Bloque(x); break;
            }
        }

        static WdParagraphAlignment Alineacion(EnumValue<JustificationValues> j)
        {
            if (j == null) return WdParagraphAlignment.wdAlignParagraphLeft;
            switch (j.Value)
            {
                case JustificationValues.Center: return WdParagraphAlignment.wdAlignParagraphCenter;
                case JustificationValues.Right: case JustificationValues.End: return WdParagraphAlignment.wdAlignParagraphRight;
                case JustificationValues.Both: case JustificationValues.Distribute: return WdParagraphAlignment.wdAlignParagraphJustify;
                default: return WdParagraphAlignment.wdAlignParagraphLeft;
            }
        }

        void Tabla(W.Table t)
        {
            if (celda != null) // tables inside a cell: their text stays in the outer cell
            {
                // Word keeps a nested table as a table of its own. Here its cells' blocks are read
                // as plain paragraphs of the outer cell, each ending in its own paragraph mark.
                foreach (var tc in t.Elements<TableRow>().SelectMany(r => r.Elements<TableCell>())) foreach (var x in tc.ChildElements) Bloque(x);
                return;
            }
            var ti = new TableInfo();
            var grid = t.GetFirstChild<TableGrid>();
            if (grid != null) ti.Widths = grid.Elements<GridColumn>().Select(g => float.Parse(g.Width?.Value ?? "0", CultureInfo.InvariantCulture) / 20f).ToList();
            foreach (var tr in t.Elements<TableRow>())
            {
                foreach (var tc in tr.Elements<TableCell>())
                {
                    var pr = tc.TableCellProperties;
                    celda = new CellInfo { T = ti, Span = pr?.GridSpan?.Val?.Value ?? 1 };
                    if (pr?.VerticalMerge != null) celda.VMerge = pr.VerticalMerge.Val?.Value == MergedCellValues.Restart ? 1 : 2;
                    var fill = pr?.Shading?.Fill?.Value;
                    if (fill != null && fill.Length == 6 && int.TryParse(fill, NumberStyles.HexNumber, null, out int rgb))
                        celda.Shading.BackgroundPatternColor = (WdColor)((rgb & 0xFF) << 16 | rgb & 0xFF00 | rgb >> 16);
                    int n = st.Count;
                    foreach (var x in tc.ChildElements) Bloque(x);
                    if (st.Count > n && st.Chars[st.Count - 1].C == '\r') st.Chars[st.Count - 1].C = Story.Celda;
                    else Poner(Story.Celda);
                    celda = null;
                }
                Poner(Story.Fila, ti);
            }
            int cols = st.Rows(ti).Select(f => f.Sum(c => c.Span)).DefaultIfEmpty(0).Max();
            while (ti.Widths.Count < cols) ti.Widths.Add(Story.AnchoPagina / cols);
        }

        void Inline(OpenXmlElement padre)
        {
            foreach (var x in padre.ChildElements)
            {
                switch (x)
                {
                    case Run r:
                        var f = Formato(r.RunProperties);
                        foreach (var y in r.ChildElements) DeRun(y, f);
                        break;
                    case SimpleField sf: Campo(sf.Instruction?.Value, sf); break;
                    case W.Hyperlink h:
                        var url = h.Id?.Value != null ? parte.HyperlinkRelationships.FirstOrDefault(z => z.Id == h.Id.Value)?.Uri.ToString() : null;
                        Campo(" HYPERLINK " + (url != null ? "\"" + url + "\" " : "") + (h.Anchor?.Value != null ? "\\l \"" + h.Anchor.Value + "\" " : ""), h);
                        break;
                    case ParagraphProperties _: case DeletedRun _: case SdtProperties _: case SdtEndCharProperties _: break;
                    default: if (x.HasChildren) Inline(x); break;
                }
            }
        }

        void Campo(string codigo, OpenXmlElement resultado)
        {
            var c = new FieldImpl(st);
            Poner(Story.FB, c); Texto(codigo, new Fmt()); Poner(Story.FS, c);
            Inline(resultado);
            Poner(Story.FE, c);
        }

        /// <summary>
        /// Only direct run properties are read: bold, the ASCII font name and the size. The size is
        /// given in half-points and halved, so w:sz 24 gives 12. Formatting from styles, and
        /// italic, underline or color, is not loaded here, while Word keeps all of it.
        /// </summary>
        static Fmt Formato(RunProperties rp)
        {
            var f = new Fmt();
            if (rp == null) return f;
            if (rp.Bold != null && (rp.Bold.Val == null || rp.Bold.Val.Value)) f.Bold = 1;
            if (rp.RunFonts?.Ascii?.Value != null) f.Name = rp.RunFonts.Ascii.Value;
            if (rp.FontSize?.Val?.Value != null && float.TryParse(rp.FontSize.Val.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float sz)) f.Size = sz / 2;
            return f;
        }

        void DeRun(OpenXmlElement y, Fmt f)
        {
            switch (y)
            {
                case Text t: Texto(t.Text, f); break;
                case FieldCode c: Texto(c.Text, f); break;
                case TabChar _: Poner('\t', null, f); break;
                case Break b:
                    var tipo = b.Type?.Value;
                    Poner(tipo == BreakValues.Column ? '\x0E' : tipo == BreakValues.Page ? '\f' : '\v', null, f);
                    break;
                case CarriageReturn _: Poner('\v', null, f); break;
                case NoBreakHyphen _: Poner('-', null, f); break;
                case FieldChar fc:
                    var v = fc.FieldCharType?.Value;
                    if (v == FieldCharValues.Begin) { campos.Push(new FieldImpl(st)); Poner(Story.FB, campos.Peek(), f); }
                    else if (campos.Count == 0) break;
                    else if (v == FieldCharValues.Separate) Poner(Story.FS, campos.Peek(), f);
                    else Poner(Story.FE, campos.Pop(), f);
                    break;
                case Drawing d:
                    // Only the first embedded picture of a drawing becomes one image character. A
                    // drawing without a blip, such as a chart or a plain shape, adds nothing here,
                    // whereas Word keeps it in the document.
                    var id = d.Descendants<A.Blip>().FirstOrDefault()?.Embed?.Value;
                    var img = id != null ? parte.GetPartById(id) : null;
                    if (img == null) break;
                    using (var s = img.GetStream())
                    using (var m = new MemoryStream()) { s.CopyTo(m); Poner(Story.Imagen, new PictureInfo { Bytes = m.ToArray(), Name = Path.GetFileName(img.Uri.ToString()) }, f); }
                    break;
            }
        }

        /// <summary>A section from its w:sectPr: first-page flag, text columns, and each header/footer (linked to the previous section when absent).</summary>
        SectionInfo Seccion(SectionProperties sp)
        {
            var si = new SectionInfo(secciones++ > 0);
            if (sp == null) return si;
            var tp = sp.GetFirstChild<TitlePage>();
            si.DiffFirst = tp != null && (tp.Val == null || tp.Val.Value) ? -1 : 0;
            si.Columns = sp.GetFirstChild<W.Columns>()?.ColumnCount?.Value ?? 1;
            var (guardaSt, guardaParte, guardaCelda, guardaCampos) = (st, parte, celda, campos);
            foreach (var r in sp.Elements<HeaderReference>()) Parte(si, 0, r.Type?.Value == HeaderFooterValues.First ? 1 : r.Type?.Value == HeaderFooterValues.Even ? 2 : 0, r.Id?.Value);
            foreach (var r in sp.Elements<FooterReference>()) Parte(si, 3, r.Type?.Value == HeaderFooterValues.First ? 1 : r.Type?.Value == HeaderFooterValues.Even ? 2 : 0, r.Id?.Value);
            (st, parte, celda, campos) = (guardaSt, guardaParte, guardaCelda, guardaCampos);
            return si;
        }

        void Parte(SectionInfo si, int primero, int i, string id)
        {
            var part = id != null ? main.GetPartById(id) : null;
            var raiz = (part as HeaderPart)?.Header ?? (OpenXmlElement)(part as FooterPart)?.Footer;
            if (raiz == null) return;
            var story = new Story(doc) { Owner = si, Slot = primero + i };
            Leer(story, part, raiz.ChildElements);
            si.HF[primero + i] = new HFInfo { Story = story };
        }
    }
}
