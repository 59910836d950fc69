// Stand-in for Syncfusion XlsIO's implementation classes (Syncfusion.XlsIO.Implementation), here written
// over the ClosedXML package: a workbook is an XLWorkbook and a range is a cell or cell range of it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO.Implementation
{
    public class ApplicationImpl : IApplication, IWorkbooks
    {
        private readonly List<WorkbookImpl> _Open = new List<WorkbookImpl>();

        public ExcelVersion DefaultVersion { get; set; } = ExcelVersion.Excel2013;

        public IWorkbooks Workbooks
        {
            get { return this; }
        }

        public IWorkbook Create(int worksheets)
        {
            var workbook = new WorkbookImpl(this, worksheets, DefaultVersion);
            _Open.Add(workbook);
            return workbook;
        }

        internal void Closed(WorkbookImpl workbook)
        {
            _Open.Remove(workbook);
        }

        internal void CloseAll()
        {
            foreach (var workbook in _Open.ToArray())
            {
                workbook.Close();
            }
        }
    }

    public class WorkbookImpl : IWorkbook, IWorksheets
    {
        private readonly ApplicationImpl _Application;
        private readonly XLWorkbook _Book = new XLWorkbook();
        private readonly List<WorksheetImpl> _Sheets = new List<WorksheetImpl>();

        internal WorkbookImpl(ApplicationImpl application, int worksheets, ExcelVersion version)
        {
            _Application = application;
            Version = version;
            for (int i = 1; i <= worksheets; i++)
            {
                _Sheets.Add(new WorksheetImpl(_Book.AddWorksheet("Sheet" + i)));
            }
        }

        public ExcelVersion Version { get; set; }

        public IWorksheets Worksheets
        {
            get { return this; }
        }

        public IWorksheet this[int index]
        {
            get { return _Sheets[index]; }
        }

        public void SaveAs(Stream stream)
        {
            CheckVersion();
            _Book.SaveAs(stream);
        }

        public void Close()
        {
            _Book.Dispose();
            _Application.Closed(this);
        }

        private void CheckVersion()
        {
            // This stub refuses Excel97to2003, while XlsIO itself can save a workbook in the
            // binary xls format.
            if (Version == ExcelVersion.Excel97to2003)
            {
                throw new NotSupportedException("Only the xlsx format (Excel 2007 and later) can be written.");
            }
        }
    }

    public class WorksheetImpl : IWorksheet
    {
        internal WorksheetImpl(IXLWorksheet sheet)
        {
            Range = new RangeImpl(sheet, null);
        }

        public IRange Range { get; }
    }

    /// <summary>A cell or cell range; the worksheet's own Range (no cells) only gives others by its indexers.</summary>
    public class RangeImpl : IRange
    {
        private readonly IXLWorksheet _Sheet;
        private readonly IXLRange _Range;

        internal RangeImpl(IXLWorksheet sheet, IXLRange range)
        {
            _Sheet = sheet;
            _Range = range;
        }

        public IRange this[string address]
        {
            get { return new RangeImpl(_Sheet, _Sheet.Range(address)); }
        }

        public string Text
        {
            get { return Cells().FirstCell().GetFormattedString(); }
            set { Cells().Value = value; }
        }

        public object Value2
        {
            get
            {
                XLCellValue value = Cells().FirstCell().Value;
                if (value.IsBlank)
                {
                    return null;
                }
                if (value.IsNumber)
                {
                    return value.GetNumber();
                }
                if (value.IsBoolean)
                {
                    return value.GetBoolean();
                }
                if (value.IsDateTime)
                {
                    return value.GetDateTime();
                }
                return value.ToString(CultureInfo.CurrentCulture);
            }
            set { Cells().Value = XLCellValue.FromObject(value, CultureInfo.InvariantCulture); }
        }

        private IXLRange Cells()
        {
            if (_Range == null)
            {
                throw new InvalidOperationException("Name a cell or range: Range[address] or Range[row, column].");
            }
            return _Range;
        }
    }
}
