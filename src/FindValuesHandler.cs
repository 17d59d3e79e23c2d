using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;

/// <summary>Lists the saved values of a custom query's parameter that match the typed text, a line each (text, tab, value).
/// The query is the page's cpAjaxQuery: table $fields $condition $findTextBox$order, RequestLetter standing for the text.</summary>
public class FindValuesHandler : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        if (context.Session["userid"] == null)
        {
            context.Response.StatusCode = 403;
            return;
        }
        string[] query = context.Request["query"].Split('$');
        string sql = "select " + query[1] + " from " + query[0] + " where " + query[2].Replace("'%RequestLetter%'", "@p0") + " order by " + query[4];
        DataTable table = new GenericMethod().Execute(sql, new object[] { "%" + context.Request["letter"] + "%" }, null);
        StringBuilder lines = new StringBuilder();
        foreach (DataRow row in table.Rows)
        {
            lines.Append(row[0]).Append('\t').Append(row[1]).Append('\n');
        }
        context.Response.ContentType = "text/plain";
        context.Response.Write(lines.ToString());
    }
}
