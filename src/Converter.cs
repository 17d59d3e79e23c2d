using System.Data;
using System.IO;

public class Converter
{
    /// <summary>The rows as XML: &lt;DocumentElement&gt;&lt;Table&gt;&lt;Column1&gt;...</summary>
    public string ConvertDataTableToXML(DataTable table)
    {
        if (string.IsNullOrEmpty(table.TableName))
        {
            table.TableName = "Table";
        }
        StringWriter writer = new StringWriter();
        table.WriteXml(writer);
        return writer.ToString();
    }
}
