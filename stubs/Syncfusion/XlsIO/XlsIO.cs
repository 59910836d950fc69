// Stand-in for Syncfusion XlsIO (Syncfusion.XlsIO): the engine, application, workbooks, worksheets and
// ranges that an export uses. The work is handed on to ClosedXML (Syncfusion.XlsIO.Implementation), so a
// saved workbook is a real .xlsx file.
using System;
using System.IO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        Excel97to2003,
        Excel2013
    }

    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }

        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        IWorkbook Create(int worksheets);
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }

        void SaveAs(Stream stream);

        void Close();
    }

    public interface IWorksheets
    {
        IWorksheet this[int index] { get; }
    }

    public interface IWorksheet
    {
        IRange Range { get; }
    }

    public interface IRange
    {
        IRange this[string address] { get; }

        string Text { get; set; }

        object Value2 { get; set; }
    }

    public class ExcelEngine : IDisposable
    {
        private readonly ApplicationImpl _Application = new ApplicationImpl();

        public IApplication Excel
        {
            get { return _Application; }
        }

        public void Dispose()
        {
            _Application.CloseAll();
        }
    }
}
