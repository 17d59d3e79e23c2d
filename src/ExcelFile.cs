using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

/// <summary>The custom query's exports: an XML spreadsheet and a PDF, each with header rows and a footer.</summary>
public class ExcelFile
{
    static ExcelFile()
    {
        GlobalFontSettings.FontResolver = new DejaVuFontResolver();
    }

    public void ExportToExcelforCustomQuery(DataTable table, string fileName, DataTable header, DataTable footer)
    {
        List<string[]> rows = Lines(header);
        rows.AddRange(GenericExcelExport.Rows(table));
        rows.AddRange(Lines(footer));
        GenericCsvExport.Send(Encoding.UTF8.GetBytes(GenericExcelExport.Spreadsheet(rows, null)), fileName + ".xls", "application/vnd.ms-excel");
    }

    static List<string[]> Lines(DataTable table)
    {
        List<string[]> lines = new List<string[]>();
        foreach (DataRow row in table.Rows)
        {
            lines.Add(new[] { row[0].ToString() });
        }
        return lines;
    }

    /// <summary>A PDF: the logo, the header rows, a table of captions and rows on as many pages as it needs, the footer.</summary>
    public void ExportToPDFForCustomQuary(DataTable table, string fileName, string type, DataTable header, DataTable footer, string logoPath)
    {
        const double margin = 30, lineHeight = 14;
        PdfDocument document = new PdfDocument();
        XFont font = new XFont("DejaVu Sans", 8);
        XFont bold = new XFont("DejaVu Sans", 8, XFontStyleEx.Bold);
        PdfPage page = null;
        XGraphics graphics = null;
        double y = 0, width = 0;
        Action newPage = () =>
        {
            page = document.AddPage();
            page.Orientation = PdfSharp.PageOrientation.Landscape;
            graphics = XGraphics.FromPdfPage(page);
            width = page.Width.Point - 2 * margin;
            y = margin;
        };
        Action<string, XFont> line = (text, lineFont) =>
        {
            if (y + lineHeight > page.Height.Point - margin) newPage();
            graphics.DrawString(text, lineFont, XBrushes.Black, new XRect(margin, y, width, lineHeight), XStringFormats.TopLeft);
            y += lineHeight;
        };
        newPage();
        using (XImage logo = XImage.FromFile(HttpContext.Current.Server.MapPath(logoPath)))
        {
            graphics.DrawImage(logo, margin, y, 90, 30);
            y += 36;
        }
        foreach (string[] text in Lines(header))
        {
            line(text[0], bold);
        }
        List<string[]> rows = GenericExcelExport.Rows(table);
        double cellWidth = width / table.Columns.Count;
        for (int r = 0; r < rows.Count; r++)
        {
            if (y + lineHeight > page.Height.Point - margin) newPage();
            for (int c = 0; c < rows[r].Length; c++)
            {
                XRect cell = new XRect(margin + c * cellWidth, y, cellWidth, lineHeight);
                graphics.DrawRectangle(XPens.Gray, cell);
                graphics.DrawString(Fit(rows[r][c], r == 0 ? bold : font, cellWidth - 4, graphics), r == 0 ? bold : font, XBrushes.Black, new XRect(cell.X + 2, cell.Y + 2, cell.Width - 4, cell.Height - 2), XStringFormats.TopLeft);
            }
            y += lineHeight;
        }
        y += lineHeight;
        foreach (string[] text in Lines(footer))
        {
            line(text[0], font);
        }
        MemoryStream pdf = new MemoryStream();
        document.Save(pdf, false);
        GenericCsvExport.Send(pdf.ToArray(), fileName + ".pdf", "application/pdf");
    }

    // The text, cut short to fit the width.
    static string Fit(string text, XFont font, double width, XGraphics graphics)
    {
        while (text.Length > 0 && graphics.MeasureString(text, font).Width > width)
        {
            text = text.Substring(0, text.Length - 1);
        }
        return text;
    }

    /// <summary>Every family is drawn with Debian's DejaVu Sans (fonts-dejavu-core).</summary>
    class DejaVuFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/" + faceName + ".ttf");
        }
    }
}
