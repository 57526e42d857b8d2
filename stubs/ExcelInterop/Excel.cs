// Plain stand-in for Microsoft.Office.Interop.Excel, with the members ExcelExporter calls: the
// workbooks hold their cells' values in memory and saving writes nothing. Excel is a host program.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign
    {
        xlHAlignCenter = -4108
    }

    public enum XlFileFormat
    {
        xlExcel8 = 56
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        public bool DisplayAlerts { get; set; } = true;

        public void Quit()
        {
        }
    }

    public class Workbooks : List<Workbook>
    {
        public Workbook Add(object template)
        {
            var workbook = new Workbook();
            Add(workbook);
            return workbook;
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();

        /// <summary>
        /// This writes no file, unlike Excel's SaveAs, which saves the workbook to fileName.
        /// </summary>
        public void SaveAs(object fileName, object fileFormat, object password, object writeResPassword,
            object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution,
            object addToMru, object textCodepage, object textVisualLayout, object local)
        {
        }

        public void Close(object saveChanges, object fileName, object routeWorkbook)
        {
        }
    }

    public class Sheets
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet> { new Worksheet() };

        /// <summary>
        /// Sheets are numbered from 1.
        /// </summary>
        public object this[object index] => _sheets[(int)index - 1];
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int, int), object> Values = new Dictionary<(int, int), object>();

        public Worksheet()
        {
            Cells = new Range(this);
            Range = new RangeIndexer(this);
        }

        public string Name { get; set; }
        public Range Cells { get; }
        public RangeIndexer Range { get; }
    }

    public class RangeIndexer
    {
        private readonly Worksheet _sheet;

        internal RangeIndexer(Worksheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>
        /// Both corners are ignored, unlike Excel, whose range spans the block between them.
        /// </summary>
        public Range this[object cell1, object cell2] => new Range(_sheet);
    }

    public class Range
    {
        private readonly Worksheet _sheet;

        internal Range(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public object NumberFormat { get; set; }
        public object HorizontalAlignment { get; set; }
        public Font Font { get; } = new Font();
        public Range EntireColumn => this;

        public object this[object row, object column]
        {
            get => _sheet.Values.TryGetValue(((int)row, (int)column), out var value) ? value : null;
            set => _sheet.Values[((int)row, (int)column)] = value;
        }

        public object Merge(object across) => null;

        public object AutoFit() => null;
    }

    public class Font
    {
        public object Size { get; set; }
        public object Name { get; set; }
        public object Bold { get; set; }
    }
}
