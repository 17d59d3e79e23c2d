using System.Data;
using System.IO;
using System.Text;
using System.Web;

public class GenericCsvExport
{
    /// <summary>Writes the captions and rows; a field holding the separator, a quote or a line break is quoted.</summary>
    public bool WriteFile(DataTable table, string path, string separator)
    {
        StringBuilder csv = new StringBuilder();
        string[] fields = new string[table.Columns.Count];
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i] = Field(table.Columns[i].ColumnName, separator);
        }
        csv.Append(string.Join(separator, fields)).Append("\r\n");
        foreach (DataRow row in table.Rows)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = Field(row[i].ToString(), separator);
            }
            csv.Append(string.Join(separator, fields)).Append("\r\n");
        }
        File.WriteAllText(path, csv.ToString(), Encoding.UTF8);
        return File.Exists(path);
    }

    static string Field(string value, string separator)
    {
        if (value.Contains(separator) || value.Contains("\"") || value.Contains("\r") || value.Contains("\n"))
        {
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
        return value;
    }

    public void DownloadFile(string path, string name)
    {
        Send(File.ReadAllBytes(path), name, "text/csv");
    }

    /// <summary>Sends the content to the browser as a download, in place of the page.</summary>
    internal static void Send(byte[] content, string name, string contentType)
    {
        HttpResponse response = HttpContext.Current.Response;
        response.Clear();
        response.ContentType = contentType;
        response.AddHeader("Content-Disposition", "attachment; filename=" + name);
        response.BinaryWrite(content);
        response.Flush();
        response.SuppressContent = true;
        HttpContext.Current.ApplicationInstance.CompleteRequest();
    }
}
