using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security;
using System.Text;

public class GenericExcelExport
{
    /// <summary>Writes the table as an XML spreadsheet into the folder (the note first, then the captions
    /// and the rows, widths from size) and sends it as a download.</summary>
    public void ExportToExcel(string[] style, string[] size, string[] type, DataTable table, string folder, string version, string fileName, string[] note, string[] footer)
    {
        List<string[]> rows = new List<string[]>();
        rows.Add(note);
        rows.AddRange(Rows(table));
        if (footer != null)
        {
            rows.Add(footer);
        }
        string path = Path.Combine(folder, fileName + ".xls");
        File.WriteAllText(path, Spreadsheet(rows, size), Encoding.UTF8);
        GenericCsvExport.Send(File.ReadAllBytes(path), fileName + ".xls", "application/vnd.ms-excel");
    }

    /// <summary>The captions, then the rows.</summary>
    internal static List<string[]> Rows(DataTable table)
    {
        List<string[]> rows = new List<string[]>();
        string[] captions = new string[table.Columns.Count];
        for (int i = 0; i < captions.Length; i++)
        {
            captions[i] = table.Columns[i].ColumnName;
        }
        rows.Add(captions);
        foreach (DataRow row in table.Rows)
        {
            string[] cells = new string[captions.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = row[i].ToString();
            }
            rows.Add(cells);
        }
        return rows;
    }

    /// <summary>An XML spreadsheet (SpreadsheetML) of one worksheet holding the rows as text cells.</summary>
    internal static string Spreadsheet(IEnumerable<string[]> rows, string[] widths)
    {
        StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<?mso-application progid=\"Excel.Sheet\"?>\n"
            + "<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\n"
            + "<Worksheet ss:Name=\"Sheet1\"><Table>\n");
        if (widths != null)
        {
            foreach (string width in widths)
            {
                xml.Append("<Column ss:Width=\"" + int.Parse(width) * 6 + "\"/>");
            }
        }
        foreach (string[] row in rows)
        {
            xml.Append("<Row>");
            foreach (string cell in row)
            {
                xml.Append("<Cell><Data ss:Type=\"String\">" + SecurityElement.Escape(cell) + "</Data></Cell>");
            }
            xml.Append("</Row>\n");
        }
        return xml.Append("</Table></Worksheet></Workbook>\n").ToString();
    }
}
