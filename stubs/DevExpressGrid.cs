// Stand-in for the DevExpress ASPxGridView (not served by any registry): rows from DataSource with
// FilterExpression applied, a filter row, a command column of Edit/Delete links, custom callbacks.
// Its filter lives in fields of its own HTML, so that it outlives callbacks.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses.Internal;
using DevExpress.Web.ASPxGridView.Rendering;

namespace DevExpress.Web.Data
{
    public class ASPxDataDeletingEventArgs : System.ComponentModel.CancelEventArgs
    {
        readonly System.Collections.Specialized.OrderedDictionary keys = new System.Collections.Specialized.OrderedDictionary();
        /// <summary>
        /// The key is stored under the key 0, so e.Keys[0] finds it by position but
        /// e.Keys[KeyFieldName] gives null, unlike DevExpress, which stores it under the key
        /// field's name.
        /// </summary>
        public ASPxDataDeletingEventArgs(object key) { keys.Add(0, key); }
        public System.Collections.Specialized.OrderedDictionary Keys { get { return keys; } }
    }

    public delegate void ASPxDataDeletingEventHandler(object sender, ASPxDataDeletingEventArgs e);
}

namespace DevExpress.Web.ASPxGridView.Rendering
{
    public class GridViewTableCommandCell : TableCell { }

    public class GridViewCommandColumnButtonControl : WebControl
    {
        public GridViewCommandColumnButtonControl() : base(HtmlTextWriterTag.Span) { }
    }
}

namespace DevExpress.Web.ASPxGridView
{
    public enum GridViewRowType { Data }

    public class GridViewColumn
    {
        public GridViewColumn() { Visible = true; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
    }

    public class GridViewDataTextColumn : GridViewColumn
    {
        public string FieldName { get; set; }
    }

    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowEditButton { get; set; }
        public bool ShowDeleteButton { get; set; }
    }

    public class GridViewColumnCollection : Collection<GridViewColumn>
    {
        /// <summary>The column of that Name, else the first of that FieldName or Caption.</summary>
        public GridViewColumn this[string name]
        {
            get
            {
                GridViewColumn found = null;
                foreach (GridViewColumn column in this)
                {
                    var data = column as GridViewDataTextColumn;
                    if (column.Name == name) return column;
                    if (found == null && (column.Caption == name || (data != null && data.FieldName == name))) found = column;
                }
                return found;
            }
        }
    }

    public class GridViewSettings
    {
        public bool ShowFilterRow { get; set; }
    }

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; private set; }
    }

    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        public ASPxGridViewTableRowEventArgs(TableRow row) { Row = row; RowType = GridViewRowType.Data; }
        public GridViewRowType RowType { get; private set; }
        public TableRow Row { get; private set; }
    }

    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);
    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : WebControl, ICallbackEventHandler
    {
        readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        readonly GridViewSettings settings = new GridViewSettings();
        readonly ClientSideEvents clientSideEvents = new ClientSideEvents();
        readonly Dictionary<string, object> jsProperties = new Dictionary<string, object>();
        readonly Dictionary<int, string> filterValues = new Dictionary<int, string>();
        string filterExpression;
        DataView rows;

        public ASPxGridView() : base(HtmlTextWriterTag.Div) { }

        public string ClientInstanceName { get; set; }
        public string KeyFieldName { get; set; }
        public object DataSource { get; set; }
        public GridViewSettings Settings { get { return settings; } }
        public Dictionary<string, object> JSProperties { get { return jsProperties; } }
        public ClientSideEvents ClientSideEvents { get { return clientSideEvents; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get { return columns; } }

        /// <summary>Built from the filter row's values; setting it empties the filter row.</summary>
        public string FilterExpression
        {
            get
            {
                if (filterExpression != null) return filterExpression;
                var parts = new List<string>();
                foreach (KeyValuePair<int, string> value in filterValues)
                {
                    parts.Add("Convert([" + ((GridViewDataTextColumn)columns[value.Key]).FieldName + "], 'System.String') LIKE '%" + value.Value.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]") + "%'");
                }
                return string.Join(" AND ", parts.ToArray());
            }
            set { filterExpression = value; filterValues.Clear(); }
        }

        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event DevExpress.Web.Data.ASPxDataDeletingEventHandler RowDeleting;
        public event ASPxGridViewTableRowEventHandler HtmlRowCreated;

        /// <summary>
        /// Does nothing in this stub, unlike ASPxGridView, which clears the sort of every column.
        /// </summary>
        public void ClearSort() { }

        public override void DataBind()
        {
            // Only a DataTable or DataView gives rows here; any other DataSource leaves the grid
            // empty, whereas ASPxGridView also binds lists and other enumerable sources.
            var table = DataSource as DataTable;
            rows = table != null ? table.DefaultView : DataSource as DataView;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            settings.ShowFilterRow = Context.Request.Form[UniqueID + "$S"] == "1";
            for (int i = 0; i < columns.Count; i++)
            {
                string value = Context.Request.Form[UniqueID + "$F" + i];
                if (!string.IsNullOrEmpty(value)) filterValues[i] = value;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ClientScript.Register(this, ClientInstanceName, clientSideEvents, true);
        }

        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            if (eventArgument.StartsWith("dx:delete:"))
            {
                // The stub only raises RowDeleting: it never reads e.Cancel and deletes nothing,
                // whereas ASPxGridView then deletes through its data source unless the handler
                // cancels.
                if (RowDeleting != null) RowDeleting(this, new DevExpress.Web.Data.ASPxDataDeletingEventArgs(eventArgument.Substring(10)));
            }
            else if (eventArgument != "dx:filter" && CustomCallback != null)
            {
                CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(eventArgument));
            }
        }

        string ICallbackEventHandler.GetCallbackResult() { return ClientScript.Result(this, jsProperties); }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string name = ClientScript.Name(this, ClientInstanceName);
            var table = new Table { CssClass = "dxgv", GridLines = GridLines.Both };
            var header = new TableHeaderRow();
            foreach (GridViewColumn column in columns)
            {
                if (column.Visible) header.Cells.Add(new TableHeaderCell { Text = HttpUtility.HtmlEncode(column.Caption ?? column.Name) });
            }
            table.Rows.Add(header);
            if (settings.ShowFilterRow)
            {
                var filter = new TableRow { CssClass = "dxgvFilterRow" };
                for (int i = 0; i < columns.Count; i++)
                {
                    if (!columns[i].Visible) continue;
                    string value;
                    filterValues.TryGetValue(i, out value);
                    filter.Cells.Add(new TableCell
                    {
                        Text = columns[i] is GridViewDataTextColumn
                            ? "<input type=\"text\" name=\"" + UniqueID + "$F" + i + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\" onchange=\"dx.filter('" + name + "')\" />"
                            : ""
                    });
                }
                table.Rows.Add(filter);
            }
            Controls.Clear();
            Controls.Add(table);
            if (rows != null)
            {
                rows.RowFilter = FilterExpression;
                // Every filtered row is rendered on one page, whereas ASPxGridView pages them, ten
                // to a page by default.
                foreach (DataRowView row in rows)
                {
                    table.Rows.Add(CreateRow(row, name));
                }
            }
            RenderChildren(writer);
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "$S\" value=\"" + (settings.ShowFilterRow ? "1" : "0") + "\" />");
        }

        TableRow CreateRow(DataRowView row, string name)
        {
            var tableRow = new TableRow();
            string key = string.IsNullOrEmpty(KeyFieldName) ? "" : Convert.ToString(row[KeyFieldName]);
            foreach (GridViewColumn column in columns)
            {
                if (!column.Visible) continue;
                var data = column as GridViewDataTextColumn;
                if (data != null)
                {
                    tableRow.Cells.Add(new TableCell { Text = HttpUtility.HtmlEncode(Convert.ToString(row[data.FieldName])) });
                    continue;
                }
                var command = (GridViewCommandColumn)column;
                var cell = new GridViewTableCommandCell();
                if (command.ShowEditButton) cell.Controls.Add(CommandButton("Edit", name, key));
                if (command.ShowDeleteButton) cell.Controls.Add(CommandButton("Delete", name, key));
                tableRow.Cells.Add(cell);
            }
            // Raised only for data rows, so RowType is always Data here, while ASPxGridView also
            // raises it for header, filter and other rows, each with its own RowType.
            if (HtmlRowCreated != null) HtmlRowCreated(this, new ASPxGridViewTableRowEventArgs(tableRow));
            return tableRow;
        }

        static GridViewCommandColumnButtonControl CommandButton(string text, string name, string key)
        {
            var button = new GridViewCommandColumnButtonControl();
            button.Controls.Add(new InternalHyperLink
            {
                Text = text,
                NavigateUrl = "javascript:dx.command('" + name + "','" + text + "','" + HttpUtility.JavaScriptStringEncode(key) + "')"
            });
            return button;
        }
    }
}
