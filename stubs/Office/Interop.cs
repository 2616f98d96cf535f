// Stand-in for Microsoft Word's primary interop assembly (Microsoft.Office.Interop.Word) and Office core
// (Microsoft.Office.Core): only the interfaces, members and enum values the add-in calls.
// Interfaces are [ComImport] so that the add-in's calls that leave out `ref` or optional arguments compile.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("00020970-0000-0000-C000-000000000046")]
    public interface _Application
    {
        Document ActiveDocument { get; }
        Documents Documents { get; }
        Selection Selection { get; }
        bool ScreenUpdating { get; set; }
        void ScreenRefresh();
        string Version { get; }
        Window ActiveWindow { get; }
        Options Options { get; }
    }

    [ComImport, Guid("000209FF-0000-0000-C000-000000000046")]
    public interface Application : _Application { }

    [ComImport, Guid("0002096C-0000-0000-C000-000000000046")]
    public interface Documents : IEnumerable
    {
        int Count { get; }
        Document this[object Index] { get; }
        /// <summary>
        /// Open here takes only the file name, by value; Word's Open takes FileName by reference
        /// followed by many optional reference arguments, such as ReadOnly and Visible, which this
        /// stub leaves out, so a call that passes them does not compile against it.
        /// </summary>
        Document Open(object FileName);
        /// <summary>
        /// Word's Add takes optional Template, NewTemplate, DocumentType and Visible arguments;
        /// this stub's Add takes none.
        /// </summary>
        Document Add();
    }

    [ComImport, Guid("00020906-0000-0000-C000-000000000046")]
    public interface Document
    {
        object CustomDocumentProperties { get; }
        string FullName { get; }
        string Name { get; }
        Fields Fields { get; }
        Sections Sections { get; }
        Hyperlinks Hyperlinks { get; }
        Window ActiveWindow { get; }
        Range Content { get; }
        Range Range([Optional] ref object Start, [Optional] ref object End);
        void Activate();
        /// <summary>
        /// Word's Close takes optional SaveChanges, OriginalFormat and RouteDocument arguments;
        /// this stub's Close takes none, so a call that passes any of them does not compile against
        /// it.
        /// </summary>
        void Close();
    }

    [ComImport, Guid("00020930-0000-0000-C000-000000000046")]
    public interface Fields : IEnumerable
    {
        Field Add(Range Range, [Optional] ref object Type, [Optional] ref object Text, [Optional] ref object PreserveFormatting);
    }

    [ComImport, Guid("0002092F-0000-0000-C000-000000000046")]
    public interface Field
    {
        WdFieldType Type { get; }
        Range Code { get; }
        Range Result { get; }
        WdFieldKind Kind { get; }
        int Index { get; }
        void Delete();
        bool Update();
    }

    [ComImport, Guid("0002095E-0000-0000-C000-000000000046")]
    public interface Range
    {
        int Start { get; }
        int End { get; }
        string Text { get; set; }
        _Font Font { get; }
        _ParagraphFormat ParagraphFormat { get; }
        Fields Fields { get; }
        Tables Tables { get; }
        InlineShapes InlineShapes { get; }
        Paragraphs Paragraphs { get; }
        void Collapse([Optional] ref object Direction);
        void Select();
        Range Next([Optional] ref object Unit, [Optional] ref object Count);
        void InsertParagraphBefore();
        void InsertParagraphAfter();
    }

    [ComImport, Guid("00020975-0000-0000-C000-000000000046")]
    public interface Selection
    {
        Range Range { get; }
        int Start { get; }
        int End { get; }
        string Text { get; set; }
        Sections Sections { get; }
        HeaderFooter HeaderFooter { get; }
        Tables Tables { get; }
        PageSetup PageSetup { get; }
        Range FormattedText { get; }
        void Collapse([Optional] ref object Direction);
        int Delete([Optional] ref object Unit, [Optional] ref object Count);
        void TypeText(string Text);
        void TypeParagraph();
        void InsertBreak([Optional] ref object Type);
        void SetRange(int Start, int End);
    }

    [ComImport, Guid("0002095A-0000-0000-C000-000000000046")]
    public interface Sections : IEnumerable
    {
        int Count { get; }
        Section this[int Index] { get; }
        Section First { get; }
    }

    [ComImport, Guid("00020959-0000-0000-C000-000000000046")]
    public interface Section
    {
        int Index { get; }
        Range Range { get; }
        HeadersFooters Headers { get; }
        HeadersFooters Footers { get; }
        PageSetup PageSetup { get; }
    }

    [ComImport, Guid("00020984-0000-0000-C000-000000000046")]
    public interface HeadersFooters : IEnumerable
    {
        HeaderFooter this[WdHeaderFooterIndex Index] { get; }
    }

    [ComImport, Guid("00020985-0000-0000-C000-000000000046")]
    public interface HeaderFooter
    {
        Range Range { get; }
        WdHeaderFooterIndex Index { get; }
        bool IsHeader { get; }
        bool LinkToPrevious { get; set; }
    }

    [ComImport, Guid("00020971-0000-0000-C000-000000000046")]
    public interface PageSetup
    {
        int OddAndEvenPagesHeaderFooter { get; set; }
        int DifferentFirstPageHeaderFooter { get; set; }
        TextColumns TextColumns { get; }
    }

    [ComImport, Guid("00020973-0000-0000-C000-000000000046")]
    public interface TextColumns
    {
        TextColumn Add([Optional] ref object Width, [Optional] ref object Spacing, [Optional] ref object EvenlySpaced);
    }

    [ComImport, Guid("00020974-0000-0000-C000-000000000046")]
    public interface TextColumn
    {
    }

    [ComImport, Guid("00020958-0000-0000-C000-000000000046")]
    public interface Paragraphs
    {
        WdParagraphAlignment Alignment { get; set; }
    }

    [ComImport, Guid("0002094D-0000-0000-C000-000000000046")]
    public interface Tables : IEnumerable
    {
        int Count { get; }
        Table this[int Index] { get; }
        Table Add(Range Range, int NumRows, int NumColumns, [Optional] ref object DefaultTableBehavior, [Optional] ref object AutoFitBehavior);
    }

    [ComImport, Guid("00020951-0000-0000-C000-000000000046")]
    public interface Table
    {
        Range Range { get; }
        Cell Cell(int Row, int Column);
        void AutoFitBehavior(WdAutoFitBehavior Behavior);
        WdPreferredWidthType PreferredWidthType { get; set; }
        Shading Shading { get; }
        Rows Rows { get; }
        Columns Columns { get; }
    }

    [ComImport, Guid("0002094C-0000-0000-C000-000000000046")]
    public interface Rows : IEnumerable
    {
        Row this[int Index] { get; }
    }

    [ComImport, Guid("00020950-0000-0000-C000-000000000046")]
    public interface Row
    {
        Cells Cells { get; }
    }

    [ComImport, Guid("0002094A-0000-0000-C000-000000000046")]
    public interface Cells
    {
        int Count { get; }
        Cell this[int Index] { get; }
    }

    [ComImport, Guid("0002094B-0000-0000-C000-000000000046")]
    public interface Columns
    {
        Column this[int Index] { get; }
    }

    [ComImport, Guid("0002094F-0000-0000-C000-000000000046")]
    public interface Column
    {
        float Width { get; }
        void SetWidth(float ColumnWidth, WdRulerStyle RulerStyle);
    }

    [ComImport, Guid("0002094E-0000-0000-C000-000000000046")]
    public interface Cell
    {
        Range Range { get; }
        Shading Shading { get; }
        float TopPadding { get; set; }
        float BottomPadding { get; set; }
        float LeftPadding { get; set; }
        float RightPadding { get; set; }
        bool WordWrap { get; set; }
        bool FitText { get; set; }
        void Merge(Cell MergeTo);
        WdCellVerticalAlignment VerticalAlignment { get; set; }
    }

    [ComImport, Guid("0002093A-0000-0000-C000-000000000046")]
    public interface Shading
    {
        WdColor BackgroundPatternColor { get; set; }
        WdColor ForegroundPatternColor { get; set; }
        WdTextureIndex Texture { get; set; }
    }

    [ComImport, Guid("00020952-0000-0000-C000-000000000046")]
    public interface _Font
    {
        string Name { get; set; }
        float Size { get; set; }
        int Bold { get; set; }
    }

    [ComImport, Guid("00020953-0000-0000-C000-000000000046")]
    public interface _ParagraphFormat
    {
        WdParagraphAlignment Alignment { get; set; }
    }

    [ComImport, Guid("000209A9-0000-0000-C000-000000000046")]
    public interface InlineShapes
    {
        InlineShape AddPicture(string FileName, [Optional] ref object LinkToFile, [Optional] ref object SaveWithDocument, [Optional] ref object Range);
    }

    [ComImport, Guid("000209A8-0000-0000-C000-000000000046")]
    public interface InlineShape
    {
    }

    [ComImport, Guid("0002099C-0000-0000-C000-000000000046")]
    public interface Hyperlinks
    {
        Hyperlink Add(object Anchor, [Optional] ref object Address, [Optional] ref object SubAddress, [Optional] ref object ScreenTip, [Optional] ref object TextToDisplay, [Optional] ref object Target);
    }

    [ComImport, Guid("0002099D-0000-0000-C000-000000000046")]
    public interface Hyperlink
    {
    }

    [ComImport, Guid("00020962-0000-0000-C000-000000000046")]
    public interface Window
    {
        View View { get; }
        Pane ActivePane { get; }
    }

    [ComImport, Guid("00020960-0000-0000-C000-000000000046")]
    public interface Pane
    {
        View View { get; }
    }

    [ComImport, Guid("000209A5-0000-0000-C000-000000000046")]
    public interface View
    {
        WdViewType Type { get; set; }
        WdSeekView SeekView { get; set; }
        WdSpecialPane SplitSpecial { get; set; }
    }

    [ComImport, Guid("000209B7-0000-0000-C000-000000000046")]
    public interface Options
    {
        bool Pagination { get; set; }
    }

    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }
    public enum WdFieldType { wdFieldMergeField = 59 }
    public enum WdFieldKind { wdFieldKindNone = 0, wdFieldKindWarm = 2, wdFieldKindCold = 3 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1, wdHeaderFooterFirstPage = 2, wdHeaderFooterEvenPages = 3 }
    public enum WdColor { wdColorAutomatic = -16777216 }
    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphJustify = 3 }
    public enum WdAutoFitBehavior { wdAutoFitFixed = 0, wdAutoFitContent = 1, wdAutoFitWindow = 2 }
    public enum WdDefaultTableBehavior { wdWord9TableBehavior = 1 }
    public enum WdPreferredWidthType { wdPreferredWidthAuto = 1, wdPreferredWidthPoints = 3 }
    public enum WdTextureIndex { wdTextureNone = 0 }
    public enum WdBreakType { wdSectionBreakContinuous = 3, wdColumnBreak = 8 }
    public enum WdRulerStyle { wdAdjustFirstColumn = 2 }
    public enum WdCellVerticalAlignment { wdCellAlignVerticalCenter = 1 }
    public enum WdViewType { wdNormalView = 1, wdPrintView = 3 }
    public enum WdSeekView { wdSeekMainDocument = 0 }
    public enum WdSpecialPane { wdPaneNone = 0 }
}

namespace Microsoft.Office.Core
{
    [ComImport, Guid("2DF8D04D-5BFA-101B-BDE5-00AA0044DE52")]
    public interface DocumentProperties
    {
        int Count { get; }
        DocumentProperty this[object Index] { get; }
    }

    [ComImport, Guid("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52")]
    public interface DocumentProperty
    {
        string Name { get; set; }
        object Value { get; set; }
    }
}
