namespace ASP
{
    /// <summary>The site's application class, which the pages name.</summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
