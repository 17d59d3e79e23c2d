// Stand-in for Aspose.Cells (its package needs a paid licence): reads the XML spreadsheet
// (SpreadsheetML) that the template export writes, row for row, into cells.
using System.Collections.Generic;
using System.Xml;

namespace Aspose.Cells
{
    public class Workbook
    {
        readonly List<Worksheet> worksheets = new List<Worksheet>();

        public List<Worksheet> Worksheets { get { return worksheets; } }

        /// <summary>Reads the first worksheet of the file into a new sheet, its first cell at (row, column).</summary>
        public void ImportXml(string path, string sheetName, int row, int column)
        {
            var document = new XmlDocument();
            document.Load(path);
            var names = new XmlNamespaceManager(document.NameTable);
            names.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
            var sheet = new Worksheet();
            int r = row;
            foreach (XmlElement xmlRow in document.SelectNodes("//ss:Worksheet[1]/ss:Table/ss:Row", names))
            {
                int c = column;
                foreach (XmlElement xmlCell in xmlRow.SelectNodes("ss:Cell", names))
                {
                    string index = xmlCell.GetAttribute("Index", names.LookupNamespace("ss"));
                    if (index != "") c = column + int.Parse(index) - 1;
                    XmlNode data = xmlCell.SelectSingleNode("ss:Data", names);
                    if (data != null) sheet.Cells[r, c].Value = data.InnerText;
                    c++;
                }
                r++;
            }
            worksheets.Add(sheet);
        }
    }

    public class Worksheet
    {
        public Worksheet() { Cells = new Cells(); }
        public Cells Cells { get; private set; }
    }

    public class Cells
    {
        readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();

        /// <summary>The index of the last row that holds a value, -1 when none does.</summary>
        public int MaxRow { get; private set; } = -1;

        public Cell this[int row, int column]
        {
            get
            {
                Cell cell;
                long key = ((long)row << 16) + column;
                if (!cells.TryGetValue(key, out cell))
                {
                    cell = new Cell(this, row);
                    cells[key] = cell;
                }
                return cell;
            }
        }

        internal void Filled(int row) { if (row > MaxRow) MaxRow = row; }
    }

    public class Cell
    {
        readonly Cells owner;
        readonly int row;
        object value;

        internal Cell(Cells owner, int row) { this.owner = owner; this.row = row; }

        public object Value
        {
            get { return value; }
            set { this.value = value; if (value != null) owner.Filled(row); }
        }
    }
}
