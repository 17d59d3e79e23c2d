using System.Data;
using DevExpress.Web.ASPxGridView;

public class AspxHelper
{
    public void BindGrid(DataTable table, ASPxGridView grid)
    {
        grid.DataSource = table;
        grid.DataBind();
    }
}
