// Stand-in for android.graphics.pdf.PdfDocument (Mono.Android): pages are started and finished as on
// Android; WriteTo writes a valid PDF with one blank page of each finished page's size (what was drawn
// on a page's canvas is not rendered).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Android.Graphics.Pdf
{
    public class PdfDocument : Java.Lang.Object
    {
        private readonly List<PageInfo> _pages = new List<PageInfo>();
        private Page _current;
        private bool _closed;

        /// <summary>
        /// Errors here are .NET InvalidOperationException and ArgumentException, whereas under
        /// Mono.Android, Android's IllegalStateException and IllegalArgumentException arrive as
        /// Java.Lang exceptions, which catch clauses for the .NET types do not match.
        /// </summary>
        public Page StartPage(PageInfo pageInfo)
        {
            if (_closed)
            {
                throw new InvalidOperationException("document is closed!");
            }
            if (_current != null)
            {
                throw new InvalidOperationException("Previous page not finished!");
            }
            _current = new Page(pageInfo ?? throw new ArgumentException("page cannot be null"));
            return _current;
        }

        public void FinishPage(Page page)
        {
            if (_closed)
            {
                throw new InvalidOperationException("document is closed!");
            }
            if (page == null || page != _current)
            {
                throw new InvalidOperationException("invalid page");
            }
            _pages.Add(page.Info);
            _current = null;
        }

        public void WriteTo(Stream output)
        {
            if (_closed)
            {
                throw new InvalidOperationException("document is closed!");
            }
            if (_current != null)
            {
                throw new InvalidOperationException("Current page not finished!");
            }
            if (output == null)
            {
                throw new ArgumentException("out cannot be null!");
            }
            byte[] bytes = BuildPdf();
            output.Write(bytes, 0, bytes.Length);
        }

        public void Close()
        {
            _closed = true;
            _current = null;
        }

        // Objects: 1 catalog, 2 page tree, then per page a page object and its (empty) content stream.
        private byte[] BuildPdf()
        {
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>"
            };
            var kids = new StringBuilder();
            for (int i = 0; i < _pages.Count; i++)
            {
                kids.Append(3 + 2 * i).Append(" 0 R ");
            }
            objects.Add("<< /Type /Pages /Kids [" + kids.ToString().TrimEnd() + "] /Count " + _pages.Count + " >>");
            for (int i = 0; i < _pages.Count; i++)
            {
                PageInfo p = _pages[i];
                objects.Add(string.Format(CultureInfo.InvariantCulture,
                    "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << >> /Contents {2} 0 R >>",
                    p.PageWidth, p.PageHeight, 4 + 2 * i));
                objects.Add("<< /Length 0 >>\nstream\n\nendstream");
            }

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append('\n');
            pdf.Append("0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\n");
            pdf.Append("startxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        public sealed class Page : Java.Lang.Object
        {
            internal Page(PageInfo info)
            {
                Info = info;
                Canvas = new Canvas(info.PageWidth, info.PageHeight);
            }

            public PageInfo Info { get; }
            public Canvas Canvas { get; }
        }

        public sealed class PageInfo : Java.Lang.Object
        {
            private PageInfo(int width, int height, int pageNumber)
            {
                PageWidth = width;
                PageHeight = height;
                PageNumber = pageNumber;
            }

            public int PageWidth { get; }
            public int PageHeight { get; }
            public int PageNumber { get; }

            public sealed class Builder : Java.Lang.Object
            {
                private readonly int _width;
                private readonly int _height;
                private readonly int _number;

                public Builder(int pageWidth, int pageHeight, int pageNumber)
                {
                    if (pageWidth <= 0)
                    {
                        throw new ArgumentException("page width must be positive");
                    }
                    if (pageHeight <= 0)
                    {
                        throw new ArgumentException("page height must be positive");
                    }
                    if (pageNumber < 0)
                    {
                        throw new ArgumentException("pageNumber must be non negative");
                    }
                    _width = pageWidth;
                    _height = pageHeight;
                    _number = pageNumber;
                }

                public PageInfo Create() => new PageInfo(_width, _height, _number);
            }
        }
    }
}
