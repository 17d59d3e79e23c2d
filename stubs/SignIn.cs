// Stand-in for the site's sign-in (a sign-in service is not rebuilt here): a form that looks the
// login id up in tbl_master_user, sets Session["userid"] and Session["PageAccess"] and goes back.
using System.Configuration;
using System.Data.Common;
using System.Web;
using System.Web.SessionState;

namespace Stubs
{
    public class SignInHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            string returnUrl = context.Request["ReturnUrl"] ?? "";
            string message = "";
            if (context.Request.HttpMethod == "POST")
            {
                object userId = FindUser(context.Request.Form["login"]);
                if (userId != null)
                {
                    context.Session["userid"] = userId.ToString();
                    context.Session["PageAccess"] = context.Request.Form["access"];
                    context.Response.Redirect(returnUrl.StartsWith("/") ? returnUrl : "SignIn.axd?done=1", false);
                    return;
                }
                message = "<p>Unknown login id.</p>";
            }
            context.Response.ContentType = "text/html";
            context.Response.Write("<html><body><h3>Sign in</h3>" + message
                + (context.Session["userid"] != null ? "<p>Signed in. <a href=\"MasterTables.aspx\">Master tables</a> | <a href=\"Admin/DB/CustomQuery.aspx\">Custom query</a></p>" : "")
                + "<form method=\"post\"><input type=\"hidden\" name=\"ReturnUrl\" value=\"" + HttpUtility.HtmlAttributeEncode(returnUrl) + "\" />"
                + "Login id <input name=\"login\" /> Page access <select name=\"access\"><option>All</option><option>DelAdd</option><option>Delete</option><option>Add</option><option>View</option></select>"
                + " <input type=\"submit\" value=\"Sign in\" /></form></body></html>");
        }

        static object FindUser(string login)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["DBProvider"]);
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = ConfigurationManager.AppSettings["DBConnectionDefault"];
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = "select user_id from tbl_master_user where user_loginId=@login";
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@login";
                parameter.Value = login ?? "";
                command.Parameters.Add(parameter);
                return command.ExecuteScalar();
            }
        }
    }
}
