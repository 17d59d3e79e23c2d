/*
 * Serves a page where users pick stored SQL queries from a list, edit their declare and body text,
 * save or update them, keep text/value pairs for each parameter, and export the results of running
 * the composed query as CSV, Excel or PDF. Most interaction comes through the callback panel,
 * whose argument is a '~'-separated string: the first field picks the action and the later fields
 * carry its data. Results go back to the browser as JSProperties on the panel. Page_Load binds the
 * query list on first load and rebinds the detail grid on every request, using the list's selected
 * item. Export joins a Declare clause, Set assignments taken from a hidden field and the query
 * body into one batch, which runs through a GenericMethod built from the static connection fields,
 * while other reads and writes use its default constructor.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxCallbackPanel;


public class Admin_DB_CustomQuery : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Controls from the page markup; the runtime fills these fields by matching their IDs.
    /// </summary>
    protected DevExpress.Web.ASPxEditors.ASPxListBox lstQuery;
    protected System.Web.UI.WebControls.Label lblQueryDeclare;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnAddParamValue;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divAddValue;
    protected DevExpress.Web.ASPxEditors.ASPxMemo MemoDeclareQuery;
    protected System.Web.UI.WebControls.Label lblQuery;
    protected DevExpress.Web.ASPxEditors.ASPxMemo MemoQuery;
    protected DevExpress.Web.ASPxEditors.ASPxComboBox cmbSelectOption;
    protected DevExpress.Web.ASPxEditors.ASPxTextBox txtSaveAs;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnSaveAs;
    protected System.Web.UI.WebControls.DropDownList ddlExport;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnReset;
    protected DevExpress.Web.ASPxEditors.ASPxLabel lblMessage;
    protected DevExpress.Web.ASPxCallbackPanel.ASPxCallbackPanel CbpCustomQuery;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnSave_QueryValue;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnCancel_QueryValue;
    protected DevExpress.Web.ASPxPopupControl.PopupControlContentControl PopupControlContentControl2;
    protected DevExpress.Web.ASPxPopupControl.ASPxPopupControl Popup_SaveSetQuery;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnExecOK;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnExecCancel;
    protected DevExpress.Web.ASPxPopupControl.PopupControlContentControl PopupControlContentControl1;
    protected DevExpress.Web.ASPxPopupControl.ASPxPopupControl Popup_ExecQuery;
    protected System.Web.UI.WebControls.TextBox txtFindAjaxList;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnDone;
    protected DevExpress.Web.ASPxEditors.ASPxButton btnCancel;
    protected DevExpress.Web.ASPxPopupControl.PopupControlContentControl PopupControlContentControl3;
    protected DevExpress.Web.ASPxPopupControl.ASPxPopupControl Popup_Find;
    protected DevExpress.Web.ASPxGridView.ASPxGridView grid;
    protected DevExpress.Web.ASPxPopupControl.PopupControlContentControl PopupControlContentControl4;
    protected DevExpress.Web.ASPxPopupControl.ASPxPopupControl Popup_AddParamValue;
    protected System.Web.UI.WebControls.Button btnExcelExport;
    protected System.Web.UI.WebControls.Button btnCSVExport;
    protected System.Web.UI.WebControls.Button btnPDFExport;
    /// <summary>
    /// Holds the '^'-separated parameter assignments for the last execution, or the marker
    /// "WithoutDeclare"; both Export_Execution and the ParameterList callback read it.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField hdn_ExecutedParamValue;
    /// <summary>
    /// Id of the stored query currently loaded; the update, execute and ParameterList callbacks use
    /// it as the CustomQuery_ID key.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField hdnQueryListId;
    protected System.Web.UI.WebControls.HiddenField hdn_QueryShortName;
    protected System.Web.UI.WebControls.HiddenField hdn_FindTextBox;
    protected System.Web.UI.WebControls.HiddenField hdn_AddValues;
    protected System.Web.UI.WebControls.HiddenField hdn_AjaxValue;
    protected System.Web.UI.HtmlControls.HtmlForm frm_CustomQuery;

    /// <summary>
    /// Filled by GetCustomeQueryValue and then prefixed by the BindAjaxParam callback; each request
    /// gets a new page instance, so the value never carries over between requests.
    /// </summary>
    private string CombinedQuery = string.Empty;
    /// <summary>
    /// Replaced with a fresh instance at many points; Export_Execution swaps in one built with the
    /// custom-query credentials, so the code that follows must create a default one again before
    /// reading user data.
    /// </summary>
    GenericMethod oGenericMethod = new GenericMethod();
    ExcelFile objExcel = new ExcelFile();

    /// <summary>
    /// These static fields are computed once, when the class is first used, and are shared by all
    /// requests.
    /// </summary>
    private static string strConSrc = System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"].ToString();
    private static string[] strConPropList = strConSrc.Split(';');
    /// <summary>
    /// Takes the text after the first '=' in each of the first two segments, so the setting must
    /// list the data source first and the catalog second; "Data Source=srv;Initial Catalog=db"
    /// gives "srv" and "db". A segment without '=' is kept whole, because IndexOf returns -1 and
    /// Substring(0) returns the full string.
    /// </summary>
    private static string strConDBSrc = strConPropList[0].ToString().Substring((strConPropList[0].ToString().IndexOf("=")) + 1);
    private static string strConInitCat = strConPropList[1].ToString().Substring((strConPropList[1].ToString().IndexOf("=")) + 1);
    /// <summary>
    /// The user and password come from their own settings rather than from the default connection
    /// string, so exported queries run under that account.
    /// </summary>
    private static string strConUID = System.Configuration.ConfigurationManager.AppSettings["DBCustomQueryUser"];
    private static string strConPwd = System.Configuration.ConfigurationManager.AppSettings["DBCustomQueryPassword"];
    /// <summary>
    /// Passed as strings to the six-argument GenericMethod constructor used for export.
    /// </summary>
    private static string strConPool = "true";
    private static string strConPoolSize = "200";

    /// <summary>
    /// Typed accessor that hides Page.Profile by casting the context profile to DefaultProfile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    /// <summary>
    /// Typed accessor that hides Page.ApplicationInstance by casting it to the site's global_asax
    /// type.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    #region Page Events(Page_Load,ASPxGridView_RowDeleting and ASPxGridView_CustomCallback)

    protected void Page_Load(object sender, EventArgs e)
    {
        // Session keys in ASP.NET are case-insensitive by default, so "userid" here and "UserId"
        // below refer to the same entry.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
            //A first load signs off; a postback or callback without a session still fails below, before any of its events run
            if (!IsPostBack)
            {
                return;
            }
        }
        // Registered on every request, postbacks included, unlike the Reset script, which runs
        // only on first load.
        Page.ClientScript.RegisterStartupScript(GetType(), "PageLoad", "<script>Page_Load();</script>");
        if (!IsPostBack)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "Reset", "<script>Reset();</script>");
            QueryList_Bind();
            // Reads the first row without checking the row count, so the signed-in user must exist
            // in tbl_master_user.
            DataTable dtUserType = oGenericMethod.GetDataTable("Select user_type from tbl_master_user where user_id='" + Session["UserId"].ToString() + "'");
            // Only user type "A" reveals the add-value section; for any other type the section
            // keeps its markup visibility.
            if (Convert.ToString(dtUserType.Rows[0][0]) == "A")
            {
                divAddValue.Visible = true;
            }
        }
        string userid1 = Session["userid"].ToString();
        // Rebinds on every request, callbacks included, so the grid has its rows before its own
        // delete and callback events run.
        FillGridView();
    }

    /// <summary>
    /// Deletes one detail row itself and then rebinds; the first key value of the grid row is
    /// passed as CustomQueryDetail_Id.
    /// </summary>
    protected void grid_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        DBEngine objEngine = new DBEngine(string.Empty);
        string strId = e.Keys[0].ToString();
        objEngine.DeleteValue("Master_CustomQueryDetail", " CustomQueryDetail_Id=" + strId);
        // Cancelling stops the grid from applying the delete to its bound DataView; the row is
        // already gone from the table, and the rebind below shows the current rows.
        e.Cancel = true;
        FillGridView();
    }

    /// <summary>
    /// Expects "BindValues~&lt;mode&gt;": mode "s" turns on the filter row and "All" clears the
    /// filter expression. A BindValues argument without a second field throws at the index. Other
    /// commands do nothing.
    /// </summary>
    protected void grid_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        string strData = e.Parameters;
        String[] strSplitCommand = strData.Split('~');
        string arg = strSplitCommand[0];
        if (arg == "BindValues")
        {
            // Sorting is cleared before the rebind, so the rows come back in the query's ORDER BY
            // order.
            grid.ClearSort();
            FillGridView();
            if (strSplitCommand[1] == "s")
            {
                grid.Settings.ShowFilterRow = true;
            }
            if (strSplitCommand[1] == "All")
            {
                grid.FilterExpression = string.Empty;
            }
        }
    }
    #endregion

    #region Methods(GetCustomeQueryValue,FillGridView,MemoQuery_Bind,QueryList_Bind,Export_Execution)

    /// <summary>
    /// Builds a '$'-separated lookup string (table, columns, condition, find text, order) and
    /// stores it in CombinedQuery instead of returning it. For id 5 and parameter "Dt" the result
    /// is "Master_CustomQueryDetail $top 10 CustomQueryDetail_Text [Text],...
    /// $CustomQueryDetail_CustomQueryID=5 and ... $$CustomQueryDetail_Text". The find text is
    /// empty, so two '$' sit next to each other before the order field.
    /// </summary>
    public void GetCustomeQueryValue(string CustomQueryId, string Parameter)
    {
        string strTableName = "Master_CustomQueryDetail";
        string strWhatToFetch = "top 10 CustomQueryDetail_Text [Text],CustomQueryDetail_Value [Value]";
        string strCondition, strOrder, strFindTextBox;
        // Besides the query id and parameter, only texts that contain "RequestLetter" match, and
        // the column list returns at most 10 of them.
        strCondition = "CustomQueryDetail_CustomQueryID=" + CustomQueryId + " and CustomQueryDetail_Parameter='" + Parameter + "' and CustomQueryDetail_Text like '%RequestLetter%'";
        strOrder = "CustomQueryDetail_Text";
        strFindTextBox = "";
        CombinedQuery = strTableName + " $" + strWhatToFetch + " $" + strCondition + " $" + strFindTextBox + "$" + strOrder;
    }

    /// <summary>
    /// Does nothing when no query is selected, so the grid keeps whatever it last showed.
    /// </summary>
    public void FillGridView()
    {
        if (lstQuery.SelectedItem != null)
        {
            // Single quotes in the selected id are doubled before it goes into the string literal.
            // Rows are sorted by parameter, then text, then value. The join only adds the query's
            // short name to each detail row.
            DataTable dtDetails = oGenericMethod.GetDataTable(@"
            Select CustomQueryDetail_Id,CustomQuery_ShortName,CustomQueryDetail_Parameter,CustomQueryDetail_Text,
            CustomQueryDetail_Value from Master_CustomQueryDetail Left Outer Join Master_CustomQuery
            On CustomQueryDetail_CustomQueryID=CustomQuery_Id
            Where CustomQueryDetail_CustomQueryID='" + lstQuery.SelectedItem.Value.ToString().Replace("'", "''") + @"'
            Order By CustomQueryDetail_Parameter,CustomQueryDetail_Text,CustomQueryDetail_Value Asc");
            grid.DataSource = dtDetails.DefaultView;
            grid.DataBind();
        }
    }

    /// <summary>
    /// Fills the save-as box and both memos from the stored row and returns the short name. When no
    /// row matches, the controls keep their current text and the method returns null.
    /// </summary>
    protected string MemoQuery_Bind(string QueryId)
    {
        string QueryName = null;
        oGenericMethod = new GenericMethod();
        DataTable dtQueryList = oGenericMethod.GetDataTable("Select CustomQuery_ShortName,CustomQuery_Query,CustomQuery_QueryDeclare From Master_CustomQuery where CustomQuery_ID ='" + QueryId.Replace("'", "''") + "'");
        if (dtQueryList.Rows.Count > 0)
        {
            txtSaveAs.Text = dtQueryList.Rows[0]["CustomQuery_ShortName"].ToString();
            QueryName = dtQueryList.Rows[0]["CustomQuery_ShortName"].ToString();
            MemoQuery.Text = dtQueryList.Rows[0]["CustomQuery_Query"].ToString();
            // Doubled quotes are collapsed back to single ones for the declare text only; the body
            // is shown as stored.
            MemoDeclareQuery.Text = dtQueryList.Rows[0]["CustomQuery_QueryDeclare"].ToString().Replace("''", "'");
        }
        return QueryName;
    }

    /// <summary>
    /// Lists the newest queries first, because ids are sorted in descending order. When the table
    /// is empty the list is not cleared, so the items it already had stay.
    /// </summary>
    protected void QueryList_Bind()
    {
        oGenericMethod = new GenericMethod();
        DataTable dtQueryList = oGenericMethod.GetDataTable("Select CustomQuery_ID,CustomQuery_ShortName From Master_CustomQuery order by CustomQuery_ID desc");
        if (dtQueryList.Rows.Count > 0)
        {
            lstQuery.Items.Clear();
            lstQuery.DataSource = dtQueryList;
            lstQuery.TextField = "CustomQuery_ShortName";
            lstQuery.ValueField = "CustomQuery_ID";
            lstQuery.DataBind();
        }
    }

    //Export Code Section Start
    protected void Export_Execution(string exportTo)
    {
        string combinedQuery=null;
        string ParamValueString = null;
        string reportCriteria = null;
        // Nothing runs unless the hidden field holds a value: "WithoutDeclare" runs the body
        // alone, and any other value is treated as '^'-separated assignments.
        if (hdn_ExecutedParamValue.Value != null && hdn_ExecutedParamValue.Value != string.Empty)
        {
            if (hdn_ExecutedParamValue.Value != "WithoutDeclare")
            {
                if (MemoDeclareQuery.Text.Trim() != string.Empty)
                {
                    // When the declare memo is empty, combinedQuery stays null; concatenating null
                    // with a string gives just the string, so the batch then starts directly with
                    // " Set".
                    combinedQuery = "Declare " + MemoDeclareQuery.Text.Trim().ToString();
                }
                ParamValueString = hdn_ExecutedParamValue.Value.Trim();
                reportCriteria = ParamValueString;
                // Each '^' becomes a new SET statement. With declare "@a int,@b int", hidden value
                // "@a=1^@b=2" and body "select @a+@b", the batch becomes "Declare @a int,@b int
                // Set @a=1 Set @b=2 select @a+@b".
                reportCriteria = " Set " + reportCriteria.Replace("^", " Set ");
                if (reportCriteria.Contains("NullValue"))
                {
                    // In the executed batch the NullValue marker becomes a single space, so
                    // "@b='NullValue'" becomes "@b=' '"; the report header below renders it
                    // differently.
                    reportCriteria = reportCriteria.Replace("NullValue", " ");
                }
                combinedQuery = combinedQuery + reportCriteria;
                combinedQuery = combinedQuery + " " + MemoQuery.Text.Trim().ToString();
            }
            else
            {
                combinedQuery = MemoQuery.Text.Trim().ToString();
            }
            if (combinedQuery != null && combinedQuery != string.Empty)
            {
                try
                {
                    DataTable dtExecute = new DataTable();
                    // The query runs under the custom-query account from the static fields; any
                    // exception from here through the export lands in the catch below.
                    oGenericMethod = new GenericMethod(strConDBSrc, strConInitCat, strConUID, strConPwd, strConPool, strConPoolSize);
                    dtExecute = oGenericMethod.GetDataTable(combinedQuery);
                    if (dtExecute != null)
                    {
                        if (dtExecute.Rows.Count > 0)
                        {
                            //for file name
                            oGenericMethod = new GenericMethod();
                            // Colons and spaces are removed from the date text so that it can be
                            // part of the file name.
                            string secondPart = oGenericMethod.GetDate(113).ToString();
                            string key = secondPart.Replace(":", "");
                            key = key.Replace(" ", "");
                            string fileName = "ExecQuery_" + key;

                            // Switches back to the default connection before reading the executing
                            // user's details.
                            oGenericMethod = new GenericMethod();
                            // Produces "first middle last[login]" for the current user; Rows[0][0]
                            // is read below without a row check.
                            DataTable dtExceuteUser = oGenericMethod.GetDataTable("select (Select ltrim(rtrim(isnull(cnt_firstName,''))) + ' ' + ltrim(rtrim(isnull(cnt_middleName,'')))+' '+ ltrim(rtrim(isnull(cnt_lastName,''))) From tbl_master_contact where cnt_internalId= user_contactId) +  '['+user_loginId+']' From tbl_master_user where user_id=" + HttpContext.Current.Session["userid"] + "");

                            //for header
                            DataTable dtHeader = new DataTable();
                            // The header table holds, in order: a blank row, the title, an
                            // optional search-criteria row and a closing blank row.
                            dtHeader.Columns.Add(new DataColumn("Header", typeof(string)));
                            DataRow drOne = dtHeader.NewRow();
                            drOne[0] = "";
                            dtHeader.Rows.Add(drOne);

                            //for Logo
                            string LogoPath = "~/images/logo.jpg";

                            DataRow drTwo = dtHeader.NewRow();
                            if (hdn_QueryShortName.Value.ToString() != string.Empty)
                            {
                                drTwo[0] = hdn_QueryShortName.Value.ToString() + " Query Executed By " + dtExceuteUser.Rows[0][0].ToString();
                            }
                            else
                            {
                                drTwo[0] = "New Query Executed By " + dtExceuteUser.Rows[0][0].ToString();
                            }

                            dtHeader.Rows.Add(drTwo);
                            // This row is skipped only for "WithoutDeclare" runs, because only
                            // they leave ParamValueString null.
                            if (ParamValueString != null)
                            {
                                DataRow drThree = dtHeader.NewRow();
                                // The quoted marker is shown as NULL and each '^' as " and ", so
                                // "@a=1^@b='NullValue'" appears as "Report Search By @a=1 and
                                // @b=NULL".
                                ParamValueString = ParamValueString.Replace("'NullValue'", "NULL");
                                ParamValueString = ParamValueString.Replace("^", " and ");
                                drThree[0] = " Report Search By " + ParamValueString;
                                dtHeader.Rows.Add(drThree);
                            }
                            DataRow drFour = dtHeader.NewRow();
                            drFour[0] = "";
                            dtHeader.Rows.Add(drFour);

                            //for footer
                            DataTable dtFooter = new DataTable();
                            dtFooter.Columns.Add(new DataColumn("Footer", typeof(string)));
                            DataRow dfOne = dtFooter.NewRow();
                            dfOne[0] = "* * *  End * * *";
                            dtFooter.Rows.Add(dfOne);

                            if (exportTo == "CSV")
                            {
                                //create path for csv file                                                                
                                string serverdir = "../../Documents/TextContent/";
                                //will create directory if directory not exist
                                oGenericMethod = new GenericMethod();
                                // The relative folder is resolved later by Server.MapPath against
                                // the current request path.
                                oGenericMethod.IsDirectoryExist(serverdir, true);

                                //create csv file and download
                                GenericCsvExport csvFile = new GenericCsvExport();
                                bool chk = csvFile.WriteFile(dtExecute, Server.MapPath(serverdir + fileName + ".csv"), ",");
                                // The download starts only when the file was written.
                                if (chk)
                                {
                                    csvFile.DownloadFile(Server.MapPath(serverdir + fileName + ".csv"), fileName + ".csv");
                                }
                            }
                            else if (exportTo == "Excel")
                            {
                                objExcel.ExportToExcelforCustomQuery(dtExecute, fileName, dtHeader, dtFooter);
                            }
                            else
                            {
                                objExcel.ExportToPDFForCustomQuary(dtExecute, fileName, "PDF", dtHeader, dtFooter, LogoPath);
                            }
                        }
                        else
                        {
                            // Both empty results and a null table give the same alert, and the
                            // Reset client script runs after it.
                            Page.ClientScript.RegisterStartupScript(GetType(), "NRF1", "<script>alert('No Record Found.');Reset();</script>");
                        }
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "NRF1", "<script>alert('No Record Found.');Reset();</script>");
                    }
                }
                catch(Exception ex)
                {
                    // Single quotes are removed so the message cannot end the JavaScript string
                    // literal it is placed in.
                    string strScriptMsg = ex.Message.Replace("'", "");
                    Page.ClientScript.RegisterStartupScript(GetType(), "NRF234", "<script>alert('" + strScriptMsg + "');Reset();</script>");
                }
                
            }
        }
    }

    /// <summary>
    /// The three export buttons differ only in the format string. They are plain Button controls,
    /// so they post back the whole form, including the memos and hidden fields that
    /// Export_Execution reads.
    /// </summary>
    protected void btnCSVExport_Click(object sender, EventArgs e)
    {
        Export_Execution("CSV");
    }

    protected void btnExcelExport_Click(object sender, EventArgs e)
    {
        Export_Execution("Excel");
    }

    protected void btnPDFExport_Click(object sender, EventArgs e)
    {
        Export_Execution("PDF");
    }
    
    //Export Code Section End
    #endregion

    #region CbpCustomQuery_Callback(form all btn click OR DDL Selection Change)

    protected void CbpCustomQuery_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        // Each action's result properties are reset first, so the client sees null for any
        // property the current action does not set; cpQueryShortName and cpAjaxQuery are not reset
        // here.
        CbpCustomQuery.JSProperties["cpSaveAsResult"] = null;
        CbpCustomQuery.JSProperties["cpUpdateAsResult"] = null;
        CbpCustomQuery.JSProperties["cpRemoveAsResult"] = null;
        CbpCustomQuery.JSProperties["cpQueryExist"] = null;
        CbpCustomQuery.JSProperties["cpAfterSaveQueryList"] = null;
        CbpCustomQuery.JSProperties["cpShowExecPop"] = null;
        CbpCustomQuery.JSProperties["cpSaveCustomQuery"] = null;
        CbpCustomQuery.JSProperties["cpSetCustomQueryValue"] = null;
        CbpCustomQuery.JSProperties["cpQueryExecuteInsUp"] = null;
        CbpCustomQuery.JSProperties["cpAddValues"] = null;
        string Parameter = e.Parameter.ToString();
        string strQueryType, queryId, strRemove, strSaveAs, queryShortName, queryDeclareString, queryString, strWhereClause;
        int userId = 0;
        int queryInsert, queryDelete;
        int queryUpdate;
        string LstSelectValue, Parameter1, UserType, UserTypeText, ParamValueString;
        DataTable Param;
        int strResult;
        string strExec;
        // The action names are distinct, so at most one of the following blocks runs, and an
        // unknown action sets no result.
        strQueryType = Parameter.Split('~')[0];
        if (strQueryType == "QueryBindList")
        {
            QueryList_Bind();
        }
        if (strQueryType == "QueryList")
        {
            // Expects "QueryList~<id>"; the memos are loaded, and the client receives "T" together
            // with the short name, which is null when no row matched.
            queryId = e.Parameter.ToString().Split('~')[1];
            queryShortName = MemoQuery_Bind(queryId);
            CbpCustomQuery.JSProperties["cpAfterSaveQueryList"] = "T";
            CbpCustomQuery.JSProperties["cpQueryShortName"] = queryShortName;
        }
        if (strQueryType == "QueryRemove")
        {
            oGenericMethod = new GenericMethod();
            strRemove = e.Parameter.ToString().Split('~')[1];
            // Only the Master_CustomQuery row is deleted here; a positive affected count counts as
            // success.
            queryDelete = oGenericMethod.Delete_Table("Master_CustomQuery", "CustomQuery_ID='" + strRemove.Replace("'", "''") + "'");
            if (queryDelete > 0)
            {
                CbpCustomQuery.JSProperties["cpRemoveAsResult"] = " Query Removed Successfully.";
            }
            else
            {
                CbpCustomQuery.JSProperties["cpRemoveAsResult"] = "Record Not Deleted. Please try Again!!!";
            }
        }
        if (strQueryType == "QuerySaveAs")
        {
            // Expects "QuerySaveAs~<name>"; the name must be new, and a duplicate sets
            // cpQueryExist without inserting anything.
            strSaveAs = e.Parameter.ToString().Split('~')[1];
            queryString = MemoQuery.Text.Trim();
            queryDeclareString = string.Empty;
            // Trim never returns null, so only the empty check decides whether declare text is
            // stored.
            if (MemoDeclareQuery.Text.Trim() != null && MemoDeclareQuery.Text.Trim() != string.Empty)
            {
                queryDeclareString = MemoDeclareQuery.Text.Trim();
            }
            oGenericMethod = new GenericMethod();
            DataTable QueryExist = oGenericMethod.GetDataTable("Select * From Master_CustomQuery where CustomQuery_ShortName='" + strSaveAs.Replace("'", "''") + "'");
            if (QueryExist.Rows.Count > 0)
            {
                CbpCustomQuery.JSProperties["cpQueryExist"] = "Query Already Exist.";
            }
            else
            {
                oGenericMethod = new GenericMethod();
                // Quotes in the name, declare text and body are doubled before insertion, so the
                // stored values keep their original single quotes.
                queryInsert = oGenericMethod.Insert_Table("Master_CustomQuery", "CustomQuery_ShortName,CustomQuery_QueryDeclare,CustomQuery_Query,CustomQuery_CreateUser,CustomQuery_CreateDateTime", "'" + strSaveAs.Replace("'", "''") + "','" + queryDeclareString.Replace("'", "''") + "','" + queryString.Replace("'", "''") + "','" + Session["userid"] + "','" + oGenericMethod.GetDate(110) + "'");
                if (queryInsert > 0)
                {
                    CbpCustomQuery.JSProperties["cpSaveAsResult"] = strSaveAs + " Query Added Successfully.";
                }
                else
                {
                    CbpCustomQuery.JSProperties["cpSaveAsResult"] = "Record Not Added. Please try Again!!!";
                }
                cmbSelectOption.Text = "";

            }
        }
        if (strQueryType == "ParameterList")
        {
            queryId = hdnQueryListId.Value.ToString();
            ParamValueString = hdn_ExecutedParamValue.Value;
            ParamValueString = ParamValueString.Replace("'", "''");
            // Expects "ParameterList~<mode>~<listValue>". Mode "New" inserts a new query named
            // "NewQuery_<userid>_<date>" together with the current parameter values; any other
            // mode updates only CustomQuery_QueryValue of the loaded query.
            strExec = e.Parameter.ToString().Split('~')[1];
            LstSelectValue = e.Parameter.ToString().Split('~')[2];
            strResult = 0;
            if (strExec == "New")
            {
                queryString = MemoQuery.Text.Trim();
                queryDeclareString = string.Empty;
                if (MemoDeclareQuery.Text.Trim() != null && MemoDeclareQuery.Text.Trim() != string.Empty)
                {
                    queryDeclareString = MemoDeclareQuery.Text.Trim();
                }
                oGenericMethod = new GenericMethod();
                strResult = oGenericMethod.Insert_Table("Master_CustomQuery", "CustomQuery_ShortName,CustomQuery_QueryDeclare,CustomQuery_Query,CustomQuery_QueryValue,CustomQuery_CreateUser,CustomQuery_CreateDateTime", "'NewQuery_" + Session["userid"] + "_" + oGenericMethod.GetDate(110) + "','" + queryDeclareString.Replace("'", "''") + "','" + queryString.Replace("'", "''") + "','" + ParamValueString + "','" + Session["userid"] + "','" + oGenericMethod.GetDate(110) + "'");
            }
            else if (ParamValueString != null)
            {
                oGenericMethod = new GenericMethod();
                strResult = oGenericMethod.Update_Table("Master_CustomQuery", "CustomQuery_QueryValue='" + ParamValueString + "'", "CustomQuery_ID='" + queryId.Replace("'", "''") + "'");
            }
            if (strResult > 0)
            {
                // The third field is sent back after "T#" or "F#", so the client can tell which
                // selection the result belongs to.
                CbpCustomQuery.JSProperties["cpQueryExecuteInsUp"] = "T#" + LstSelectValue;
            }
            else
            {
                CbpCustomQuery.JSProperties["cpQueryExecuteInsUp"] = "F#" + LstSelectValue;
            }
        }
        if (strQueryType == "QueryUpdateAs")
        {
            // The second field is used only in the message text; the row to update comes from
            // hdnQueryListId.
            strSaveAs = e.Parameter.ToString().Split('~')[1];
            queryId = hdnQueryListId.Value.ToString();
            queryString = MemoQuery.Text.Trim();
            queryDeclareString = string.Empty;
            queryString = queryString.Replace("'", "''");
            queryDeclareString = MemoDeclareQuery.Text.Trim();
            oGenericMethod = new GenericMethod();
            // Quotes in the declare text are doubled here, and quotes in the body were doubled
            // above; the short name is not changed.
            queryUpdate = oGenericMethod.Update_Table("Master_CustomQuery", "CustomQuery_QueryDeclare='" + queryDeclareString.Replace("'", "''") + "',CustomQuery_Query='" + queryString + "'", "CustomQuery_ID='" + queryId.Replace("'", "''") + "'");
            if (queryUpdate > 0)
            {
                CbpCustomQuery.JSProperties["cpUpdateAsResult"] = strSaveAs + " Query Updated Successfully.";
            }
            else
            {
                // The failure text reads "Added" even for an update, so client code matching this
                // text must use that wording.
                CbpCustomQuery.JSProperties["cpUpdateAsResult"] = "Record Not Added. Please try Again!!!";
            }
            cmbSelectOption.Text = "";
        }
        if (strQueryType == "QueryExecute")
        {
            // Stays null when there is no declare text, becomes "F" as soon as a comma-separated
            // item does not start with '@', and otherwise ends as "T". "@a int, @b int" gives "T".
            // "@a decimal(10,2)" gives "F", because the split leaves an item "2)".
            strWhereClause = null;

            //for check declare
            if (MemoDeclareQuery.Text.Trim() != null && MemoDeclareQuery.Text.Trim() != string.Empty)
            {
                String[] strQueryParameter = MemoDeclareQuery.Text.Trim().Split(',');
                foreach (string s in strQueryParameter)
                {
                    queryDeclareString = s.Trim();
                    // PadRight(1) ensures at least one character, so Substring does not throw on
                    // an empty item, such as the one after a trailing comma.
                    queryDeclareString = queryDeclareString.PadRight(1).Substring(0, 1).Replace("\r\n", "");
                    if (queryDeclareString.Substring(0, 1) != "@")
                    {
                        strWhereClause = "F";
                        break;
                    }
                    else
                    {
                        strWhereClause = "T";
                    }
                }
            }

            //for execute
            UserTypeText = e.Parameter.ToString().Split('~')[1];
            if (strWhereClause != null)
            {
                if(strWhereClause != "F")
                 {             
                    string QueryValue = string.Empty;
                    string QueryIndexId = hdnQueryListId.Value.ToString();
                    oGenericMethod = new GenericMethod();
                    // The stored value is read with isnull, so a NULL column comes back as "" and
                    // cpSetCustomQueryValue is then set to an empty string.
                    Param = oGenericMethod.GetDataTable("Master_CustomQuery", "isnull(CustomQuery_QueryValue,'')", " CustomQuery_ID='" + QueryIndexId.Replace("'", "''") + "'");
                    if (Param != null && Param.Rows.Count > 0)
                    {
                       
                        if (Param.Rows[0][0].ToString() != "")
                        {
                            QueryValue = Param.Rows[0][0].ToString();
                        }
                        CbpCustomQuery.JSProperties["cpSetCustomQueryValue"] = QueryValue;
                    }
                    // The client receives "ST#", "SF#" or "FF#" followed by the second field:
                    // valid declare, invalid declare, or no declare.
                    CbpCustomQuery.JSProperties["cpShowExecPop"] = "ST#" + UserTypeText;
                }
                else
                {
                    CbpCustomQuery.JSProperties["cpShowExecPop"] = "SF#" + UserTypeText;
                }
              }
            else
            {
                    CbpCustomQuery.JSProperties["cpShowExecPop"] = "FF#" + UserTypeText;
            }
        }
        if (strQueryType == "AddValues")
        {
            userId = 0;
            // Requires a selected query; with no selection, SelectedItem is null and this line
            // throws.
            string queryType = Convert.ToString(lstQuery.SelectedItem.Value);
            string Text = e.Parameter.ToString().Split('~')[1];
            string Value = e.Parameter.ToString().Split('~')[2];
            // Expects "AddValues~<text>~<value>~<@param>~<type>~<typeText>"; the '@' is removed
            // from the parameter name before it is stored.
            Parameter1 = e.Parameter.ToString().Split('~')[3].Replace("@", "");
            // Duplicates are matched on query id, text and value only, so the same pair under a
            // different parameter still counts as existing.
            DataTable dtCheckRowExist = oGenericMethod.GetDataTable("Select * from Master_CustomQueryDetail Where CustomQueryDetail_CustomQueryID='" + queryType.Replace("'", "''") + "' and CustomQueryDetail_Text='" + Text.Trim().Replace("'", "''") + "' and CustomQueryDetail_Value='" + Value.Trim().Replace("'", "''") + "'");
            if (dtCheckRowExist.Rows.Count == 0)
            {
                // userId here holds the affected-row count returned by Insert_Table; the fifth and
                // sixth fields are only echoed back in the T~ or F~ result.
                userId = oGenericMethod.Insert_Table("Master_CustomQueryDetail", "CustomQueryDetail_CustomQueryID,CustomQueryDetail_Parameter,CustomQueryDetail_Text,CustomQueryDetail_Value,CustomQueryDetail_CreateDateTime", "'" + queryType.Replace("'", "''") + "','" + Parameter1.Replace("'", "''") + "','" + Text.Replace("'", "''") + "','" + Value.Replace("'", "''") + "','" + oGenericMethod.GetDate() + "'");
                if (userId > 0)
                {
                    UserType = e.Parameter.ToString().Split('~')[4];
                    UserTypeText = e.Parameter.ToString().Split('~')[5];
                    CbpCustomQuery.JSProperties["cpAddValues"] = "T~" + UserType + "~" + UserTypeText;
                }
                else
                {
                    UserType = e.Parameter.ToString().Split('~')[4];
                    UserTypeText = e.Parameter.ToString().Split('~')[5];
                    CbpCustomQuery.JSProperties["cpAddValues"] = "F~" + UserType + "~" + UserTypeText;
                }
            }
            else
            {
                // When the pair already exists, only "E" is returned, without the echoed fields.
                CbpCustomQuery.JSProperties["cpAddValues"] = "E"; // Already Exist to make it diifrent for client
            }
        }
        if (strQueryType == "BindAjaxParam")
        {
            string GetSourceValue = (lstQuery.SelectedItem.Value).ToString();
            string DetailValue = e.Parameter.ToString();
            // For "BindAjaxParam~@Dt", the parameter becomes "Dt". The client then receives
            // "FindValues@" followed by the '$'-separated lookup string built by
            // GetCustomeQueryValue.
            string Parameter2 = DetailValue.Split('~')[1].Replace("@", "");
            GetCustomeQueryValue(GetSourceValue, Parameter2);
            CombinedQuery = "FindValues@" + CombinedQuery;
            CbpCustomQuery.JSProperties["cpAjaxQuery"] = CombinedQuery;
        }

    }
    #endregion

}
