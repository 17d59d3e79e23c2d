/*
 * Lists, searches, adds, edits, deletes, exports and bulk-imports rows of small master tables
 * grouped under a CDSL tab and a KRA tab. Client callbacks send '~'-separated commands.
 * SetTableInfo turns a table key into a table name, a column list ending in the key column, and a
 * quoted value list. It holds them in page fields that GvBindValues and DataOperation read, so it
 * must run first. Before an insert, GvBindValues searches for descriptions sharing a word with the
 * new one and keeps that query in Session for the exists grid. The hidden field hdnCommonGridBind
 * holds Tab~Object and selects what gvwCommon shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DevExpress.Web;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Rendering;
using DevExpress.Web.ASPxClasses.Internal;
using System.Configuration;
using System.IO;
using Aspose.Cells;

public partial class MasterTables : System.Web.UI.Page
{
    /// <summary>
    /// Both helpers get a new instance inside each method that uses them, so no handler depends on
    /// an instance left behind by another.
    /// </summary>
    GenericMethod oGenericMethod;
    AspxHelper oAspxHelper;

    #region WithParameter
    /// <summary>
    /// Set only by SetTableInfo for the KRAStaticData key, from strSplit[3]; GvBindValues uses it
    /// to limit the duplicate search to rows of that KRAStaticData_Type.
    /// </summary>
    string KRAFieldTypeValue = string.Empty;
    /// <summary>
    /// SQL table picked by SetTableInfo. Two grid callbacks declare a local variable with this same
    /// name, so inside them this field is reached as this.TableName or through the methods that set
    /// and read it.
    /// </summary>
    string TableName = string.Empty;
    /// <summary>
    /// Comma-separated column list written by SetTableInfo, with value columns first and the key
    /// column last; DataOperation drops the last entry before writing, and PrimaryField is taken
    /// from it.
    /// </summary>
    string FieldName = string.Empty;
    /// <summary>
    /// Values for the non-key columns of FieldName, joined by the three characters quote, comma,
    /// quote, e.g. Low','0','100000; DataOperation adds the outer quotes and GvBindValues reads
    /// only the part before the first comma.
    /// </summary>
    string FieldValue = string.Empty;
    /// <summary>
    /// Filter of the form key column=id, e.g. Geographical_ID=12, built by each caller from
    /// PrimaryField and an id checked with IsNumericKey before an Update or Delete.
    /// </summary>
    string Where = string.Empty;
    string CombineString = string.Empty;
    string TableInfo = string.Empty;
    /// <summary>
    /// Key column name, the last entry of FieldName, e.g. Geographical_ID; it stays empty when no
    /// table key has matched in this request.
    /// </summary>
    string PrimaryField = string.Empty;
    /// <summary>
    /// These three hold the select list, table and filter of the duplicate search built by
    /// GvBindValues. They are passed separately to GetDataTable and IsRowExists and sent to the
    /// client joined by '~'. Page fields do not survive between requests, so GvBindValues also
    /// copies them to Session.
    /// </summary>
    string LikeQuerySelect = string.Empty;
    string LikeQueryFrom = string.Empty;
    string LikeQueryWhere = string.Empty;

    #endregion

    #region Properties

    /// <summary>
    /// Plain get/set wrappers over the fields above with no checks; they read and write the same
    /// state the callbacks use within a request.
    /// </summary>
    public string P_TableName
    {
        get { return TableName; }
        set { TableName = value; }
    }

    public string P_FieldName
    {
        get { return FieldName; }
        set { FieldName = value; }
    }

    public string P_FieldValue
    {
        get { return FieldValue; }
        set { FieldValue = value; }
    }

    public string P_Where
    {
        get { return Where; }
        set { Where = value; }
    }

    public string P_CombineString
    {
        get { return CombineString; }
        set { CombineString = value; }
    }

    public string P_TableInfo
    {
        get { return TableInfo; }
        set { TableInfo = value; }
    }

    public string P_PrimaryField
    {
        get { return PrimaryField; }
        set { PrimaryField = value; }
    }

    public string P_LikeQuerySelect
    {
        get { return LikeQuerySelect; }
        set { LikeQuerySelect = value; }
    }

    public string P_LikeQueryFrom
    {
        get { return LikeQueryFrom; }
        set { LikeQueryFrom = value; }
    }

    public string P_LikeQueryWhere
    {
        get { return LikeQueryWhere; }
        set { LikeQueryWhere = value; }
    }

    public string P_KRAFieldTypeValue
    {
        get { return KRAFieldTypeValue; }
        set { KRAFieldTypeValue = value; }
    }

    #endregion

    #region Page Load

    public string pageAccess = "";

    /// <summary>
    /// Runs on every request, callbacks included. The three grid properties are cleared first, so a
    /// command result reaches the client only when a handler later in this request sets it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        gvwCommon.JSProperties["cpEdit"] = null;
        gvwCommon.JSProperties["cpUpdate"] = null;
        gvwCommon.JSProperties["cpDelete"] = null;

        // A missing user id only registers the client SignOff script; the method goes on and still
        // binds the grid for this request.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // These startup scripts call the client functions Height and PageLoad once the response is
        // rendered.
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script> Height('450','450');</script>");

        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageLoadFunction", "<script>PageLoad();</script>");
        // On the first load the grid shows the Geographical table of the CDSL tab.
        if (!IsPostBack)
        {
            BindCommonMasterGrid("CDSL", "Geographical");
        }
        // When the hidden field holds Tab~Object, e.g. KRA~Country, the grid is rebound to that
        // choice with Tabs KRA and Values Country; any text after a second '~' is ignored.
        if (hdnCommonGridBind.Value.Contains("~"))
        {
            string Tabs = hdnCommonGridBind.Value.Split('~')[0];
            string Values = hdnCommonGridBind.Value.Split('~')[1];
            BindCommonMasterGrid(Tabs, Values);
        }
    }

    #endregion


    #region CALLBACK EVENT

    /// <summary>
    /// Handles commands from the callback panel. e.Parameter is Call~CallFor~values, and at least
    /// two parts are needed or strSplit[1] throws. CallFor is the table key for SetTableInfo, and
    /// parts from index 2 on are the values it reads.
    /// </summary>
    protected void CbpContainer_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string CallFrom = e.Parameter;


        string[] strSplit = CallFrom.Split('~');
        string Call = strSplit[0];
        string CallFor = strSplit[1];


        // Cleared so the client acts only on results set by this callback; cpBindGrid is not in
        // this list and is set only in the Fill branch.
        CbpContainer.JSProperties["cpResult"] = null;
        CbpContainer.JSProperties["cpTableName"] = null;
        CbpContainer.JSProperties["cpexport"] = null;
        CbpContainer.JSProperties["cpBindCommon"] = null;

        // Rebinds gvwCommon from the hidden Tab~Object value and tells the client through
        // cpBindCommon to show the grid.
        if (Call == "ShowCommonMasterGvw")
        {
            if (hdnCommonGridBind.Value.Contains("~"))
            {

                string Tabs = hdnCommonGridBind.Value.Split('~')[0];
                string Values = hdnCommonGridBind.Value.Split('~')[1];
                BindCommonMasterGrid(Tabs, Values);

            }

            CbpContainer.JSProperties["cpBindCommon"] = "ShowCommonGvw";
        }
       


        // Add flow, e.g. Fill~Geographical~North Zone. SetTableInfo loads the table, columns and
        // value into the fields, and GvBindValues looks for descriptions sharing a word. The row
        // is inserted only when no such description exists.
        if (Call == "Fill")
        {
            TableInfo = SetTableInfo(CallFor, strSplit);
            // True when at least one similar row exists. Then nothing is written and the client
            // gets the search parts in cpBindGrid; a later Continue callback to GvExistsInfo
            // performs the insert.
            if (GvBindValues())
            {
                CbpContainer.JSProperties["cpBindGrid"] = LikeQuerySelect + '~' + LikeQueryFrom + '~' + LikeQueryWhere;
            }
            else
            {
                CbpContainer.JSProperties["cpBindGrid"] = null;
                // The DataTable returned by DataOperation is not read here. The message text is
                // built from the table key, e.g. New Geographical Add Successfully.
                DataOperation("Insert");
                CbpContainer.JSProperties["cpResult"] = "New " + CallFor + " Add Successfully";
                CbpContainer.JSProperties["cpTableName"] = CallFor;
            }
        }
    }
    #endregion

    #region Export Click


    /// <summary>
    /// Writes an Excel template with a header row only. The column names come from the
    /// comma-separated text in hdnhedeartext and the table has no data rows. The mapped
    /// ~/Documents/ path and a name starting with bulkimport go to
    /// GenericExcelExport.ExportToExcel.
    /// </summary>
    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {


        GenericExcelExport oGenericExcelExport = new GenericExcelExport();
        oGenericMethod = new GenericMethod();

        string Extension = "";
        // The file name is bulkimport followed by the text of GetDate(113) with every colon and
        // space removed, since colons are not allowed in Windows file names.
        string CurrentDateTimeFileName = oGenericMethod.GetDate(113).ToString();
        string FileName = CurrentDateTimeFileName.Replace(":", "");
        FileName = FileName.Replace(" ", "");
        string FileName1 = "bulkimport" + FileName;
        // Extension starts empty, so this branch always runs and the output folder is
        // ~/Documents/.
        if (Extension == "")
        {
            Extension = "~/Documents/";
        }

        DataTable dt = new DataTable();
        // Header text such as Code,Description becomes one string column per name; a repeated name
        // makes Columns.Add throw a DuplicateNameException.
        string strsplitheader = hdnhedeartext.Value;
        string[] strheader;
        int i;
        strheader = strsplitheader.Split(',');
        for (i = 0; i < strheader.Length; i++)
        {
            dt.Columns.Add(strheader[i]);
        }
        dt.AcceptChanges();


        string[] strNote = { "Please Changes Excel As You Need.Then Close The ExcelSheet and Import It. Best of Luck" };
        string version = "2007";


        // The style, size and type lists are passed unchanged to ExportToExcel, along with the
        // empty table, version 2007 and the single note line.
        string[] colList_Style = { "V", "V", "V", "V", "V", "V", "V", "V", "V", "V", "V" };

        string[] colList_Size = { "10", "30", "50", "50", "10", "10", "30", "30", "10", "5" };


        string[] colList_Type = { "10", "10", "40", "30", "6", "7", "12", "25", "10", "5" };

        oGenericExcelExport.ExportToExcel(colList_Style, colList_Size, colList_Type, dt, Server.MapPath(Extension), version, FileName1, strNote, null);
    }
    #endregion

    #region Import Click

    /// <summary>
    /// Bulk import saves the upload, copies it to a second location, feeds that copy to import, and
    /// deletes both files whatever happens.
    /// </summary>
    protected void cmbImport_SelectedIndexChanged1(object sender, EventArgs e)
    {
        string UploadExtension = System.IO.Path.GetExtension(FileUpload.FileName).ToLower();
        // Runs only for a non-empty upload by a logged-in user with an .xls or .xml extension,
        // compared in lower case. Otherwise nothing is saved and no client result is set.
        if (FileUpload.FileContent.Length != 0 && Session["userid"] != null && (UploadExtension == ".xls" || UploadExtension == ".xml"))
        {
            string CompleteFile = "";
            string filename = "";
            string filename1 = string.Empty;
            string FileName = string.Empty;
            string Extension = string.Empty;
            FileName = "";
            filename1 = "";
            FileName = "";
            Extension = "";

            // GetFullPath then GetFileName keeps only the name part, so a browser that sends a
            // full client path still yields a plain file name.
            CompleteFile = System.IO.Path.GetFullPath(FileUpload.PostedFile.FileName);
            FileName = System.IO.Path.GetFileName(CompleteFile);
            // The first copy goes to the folder in the SaveCSV app setting, mapped from a
            // site-relative path. That setting must end with a path separator because the file
            // name is appended directly.
            string fpath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + FileName);
            FileUpload.PostedFile.SaveAs(fpath);
            try
            {
                System.IO.FileInfo ObjFile = new System.IO.FileInfo(fpath);
                // The second location uses SaveCSVsql as a physical folder through Path.Combine,
                // and Copy overwrites a file of the same name. If anything before this assignment
                // throws, filename stays empty and the finally block skips it.
                filename = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], FileName);
                System.IO.FileInfo fi = new System.IO.FileInfo(fpath);
                System.IO.File.Copy(fpath, filename, true);
                import(filename);
            }
            finally
            {
                // Both files are removed even when import throws. The exception still propagates,
                // so cpResult and the callbackend script are then not set.
                if (System.IO.File.Exists(fpath))
                {
                    System.IO.File.Delete(fpath);
                }
                if (System.IO.File.Exists(filename))
                {
                    System.IO.File.Delete(filename);
                }
            }


            // cpResult A and the callbackend startup script signal the client that the import
            // finished.
            CbpContainer.JSProperties["cpResult"] = "A";
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff1", "<script>callbackend();</script>");
        }
    }

    #endregion

    #region Exists Grid
    /// <summary>
    /// Serves the grid that lists existing similar rows. e.Parameters starts with a command word,
    /// and the other '~' positions mean different things per command, as noted in each branch.
    /// </summary>
    protected void GvExistsInfo_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        // Cleared so only a Continue handled in this request sets it.
        GvExistsInfo.JSProperties["cpAfterContinue"] = null;
        string cpCallFrom = e.Parameters.Split('~')[0];
        string TableName = string.Empty;
        string[] strSplit = null;

        if (cpCallFrom == "ExistsInfo")
        {
            // Reads the search saved by the last GvBindValues call in this session; with none, or
            // with fewer than three parts, the grid is left as it is.
            string[] existsQuery = Session["ExistsInfoQuery"] as string[];
            if (existsQuery == null || existsQuery.Length < 3)
            {
                return;
            }
            LikeQuerySelect = existsQuery[0];
            LikeQueryFrom = existsQuery[1];
            LikeQueryWhere = existsQuery[2];

            // Position 4 is the table key and, for KRAStaticData, position 5 is the KRA id; both
            // indexes throw if the client sends fewer parts.
            string CallFor = e.Parameters.Split('~')[4];
            if (CallFor == "KRAStaticData")
            {
                string TypeCode = e.Parameters.Split('~')[5];
                // The id is appended as raw text, and only after long.TryParse accepts it.
                if (!IsNumericKey(TypeCode))
                {
                    return;
                }
                // Narrows the saved search, e.g. the filter gains and KRAStaticData_KRAId=3.
                LikeQueryWhere += " and KRAStaticData_KRAId=" + TypeCode;
            }
            DataTable dt = new DataTable();
            oGenericMethod = new GenericMethod();
            oAspxHelper = new AspxHelper();

            // GetDataTable receives from, select and where in that order; the grid is bound only
            // when rows come back.
            dt = oGenericMethod.GetDataTable(LikeQueryFrom, LikeQuerySelect, LikeQueryWhere);
            if (dt.Rows.Count > 0)
            {
                oAspxHelper.BindGrid(dt, GvExistsInfo);
            }
        }

        else if (cpCallFrom == "Continue")
        {
            // Continue inserts despite the matches. Position 1 is the table key and positions 2 on
            // are the values read by SetTableInfo. GvBindValues then rebuilds the saved search
            // after the insert; its return value is not used here.
            TableName = e.Parameters.Split('~')[1];
            strSplit = e.Parameters.Split('~');
            TableInfo = SetTableInfo(TableName, strSplit);
            DataOperation("Insert");
            GvBindValues();
            GvExistsInfo.JSProperties["cpAfterContinue"] = "AfterContinue~Add Successfully";
        }
        else if (cpCallFrom == "DeleteExistInfo")
        {
            // Position 1 is the table key, 2 the row id to delete and 3 the text to search with
            // afterwards. Nothing happens unless the id parses as a number and the session has
            // delete access.
            TableName = e.Parameters.Split('~')[1];
            string Deleteid = e.Parameters.Split('~')[2];
            if (!IsNumericKey(Deleteid) || !HasDeleteAccess())
            {
                return;
            }
            // SetTableInfo indexes up to strSplit[10] for Currency, so eight trailing '~' are
            // added. DeleteExistInfo~Geographical~12~~~~~~~~ splits into 11 parts, indexes 0 to
            // 10, with the id at index 2. The call is made here to set TableName and PrimaryField.
            string strTempTableInfo = cpCallFrom + "~" + TableName + "~" + Deleteid + "~~~~~~~~";
            strSplit = strTempTableInfo.Split('~');
            TableInfo = SetTableInfo(TableName, strSplit);
            // Builds e.g. Geographical_ID=12 for the delete.
            Where = PrimaryField + "=" + Deleteid;
            DataOperation("Delete");
            //After Delete Bind Grid All Ready
            string[] strAfterDelete = { cpCallFrom, "~", TableName, "~", e.Parameters.Split('~')[3], "~~~~~~~~" };
            // Same padded 11-part shape, but index 2 now holds the search text from position 3, so
            // GvBindValues searches with that text instead of the id.
            string Temp = string.Concat(strAfterDelete);
            strSplit = Temp.Split('~');
            TableInfo = SetTableInfo(TableName, strSplit);
            // If similar rows remain, the client gets the new search parts so it can rebind;
            // otherwise it gets only the delete message.
            if (GvBindValues())
            {
                GvExistsInfo.JSProperties["cpAfterDelete"] = "DeleteWithBind~Delete Successfully~" + LikeQuerySelect + '~' + LikeQueryFrom + '~' + LikeQueryWhere;

            }
            else
            {
                GvExistsInfo.JSProperties["cpAfterDelete"] = "DeleteExistInfo~Delete Successfully~";
            }
        }
    }
    #endregion

    #region Common MasterGrid

    /// <summary>
    /// For each data row, enables the Delete link of the command column only for sessions with
    /// delete access.
    /// </summary>
    protected void gvwCommon_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewTableRowEventArgs e)
    {
        if (e.RowType == DevExpress.Web.ASPxGridView.GridViewRowType.Data)
        {
            int commandButtonIndex = -1;
            // Finds the first command column; with none, the row is left unchanged.
            for (int i = 0; i < gvwCommon.Columns.Count; i++)
            {
                if (gvwCommon.Columns[i] is GridViewCommandColumn)
                {
                    commandButtonIndex = i;
                    break;
                }
            }
            if (commandButtonIndex == -1)
                return;
            // The command cell is taken two positions before the index of the command column in
            // gvwCommon.Columns. This depends on how the cells of the row line up with the
            // columns, so reordering columns shifts it.
            commandButtonIndex = commandButtonIndex - 2;
            GridViewTableCommandCell containerElement = e.Row.Cells[commandButtonIndex] as GridViewTableCommandCell;
            for (int i = 0; i < containerElement.Controls.Count; i++)
            {
                GridViewCommandColumnButtonControl btn = containerElement.Controls[i] as GridViewCommandColumnButtonControl;
                // The handler returns on the first control that is not a command button, so
                // buttons after it are not checked.
                if (btn == null)
                    return;
                InternalHyperLink link = btn.Controls[0] as InternalHyperLink;
                // Only a link whose text is exactly Delete is switched; other links keep their
                // state.
                if (link.Text == "Delete")
                {
                    if (HasDeleteAccess())
                    {
                        link.Enabled = true;
                    }
                    else
                    {
                        link.Enabled = false;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Commands from the main grid. Position 1 of e.Parameters, stored in the local TableName, is a
    /// filter mode for CommonGvwFilter, a table key for UpdateCommon and a row id for DeleteCommon.
    /// Edit reads it again as its id. The local hides the TableName field inside this method.
    /// </summary>
    protected void gvwCommon_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        int ret = 0;
        int result = 0;
        gvwCommon.JSProperties["cpEdit"] = null;
        gvwCommon.JSProperties["cpUpdate"] = null;
        gvwCommon.JSProperties["cpDelete"] = null;
        string strSplitCommond = e.Parameters.ToString();
        string Call = strSplitCommond.Split('~')[0];
        string TableName = e.Parameters.ToString().Split('~')[1];
        if (Call == "CommonGvwFilter")
        {
            // The value s turns on the filter row and rebinds; All clears the filter expression
            // and rebinds.
            if (TableName == "s")
            {
                gvwCommon.Settings.ShowFilterRow = true;
                if (hdnCommonGridBind.Value.Contains("~"))
                {

                    string Tabs = hdnCommonGridBind.Value.Split('~')[0];
                    string Values = hdnCommonGridBind.Value.Split('~')[1];
                    BindCommonMasterGrid(Tabs, Values);

                }
            }
            if (TableName == "All")
            {
                gvwCommon.FilterExpression = string.Empty;
                if (hdnCommonGridBind.Value.Contains("~"))
                {

                    string Tabs = hdnCommonGridBind.Value.Split('~')[0];
                    string Values = hdnCommonGridBind.Value.Split('~')[1];
                    BindCommonMasterGrid(Tabs, Values);

                }
            }
        }

        //CallFor is a Table name(e.g. Geographical)

        if (Call == "UpdateCommon" && hdnEditID.Value!=null && IsNumericKey(hdnEditID.Value))
        {
            // UpdateCommon~table key~values, with the row id from hdnEditID, which must parse as a
            // number. SetTableInfo fills the fields from the parameters, then Where becomes e.g.
            // Geographical_ID=7.
            TableInfo = SetTableInfo(TableName, e.Parameters.ToString().Split('~'));
            Where = PrimaryField + "=" + hdnEditID.Value;
            // Success is judged by the row count of the DataTable the update procedure returns; on
            // success the grid is rebound from the hidden field.
            result = Convert.ToInt32(DataOperation("Update").Rows.Count);
            if (result > 0)
            {
                gvwCommon.JSProperties["cpUpdate"] = "Success";
                if (hdnCommonGridBind.Value.Contains("~"))
                {

                    string Tabs = hdnCommonGridBind.Value.Split('~')[0];
                    string Values = hdnCommonGridBind.Value.Split('~')[1];
                    BindCommonMasterGrid(Tabs, Values);

                }

            }
            else
            {
                gvwCommon.JSProperties["cpUpdate"] = "fail";
            }
        }

        // Needs the hidden Tab~Object, a numeric id in position 1 and delete access. If any check
        // fails, nothing runs and cpDelete stays null.
        if (Call == "DeleteCommon" && hdnCommonGridBind.Value.Contains("~") && IsNumericKey(TableName) && HasDeleteAccess())
        {
            string Tabs = hdnCommonGridBind.Value.Split('~')[0];
            string Values = hdnCommonGridBind.Value.Split('~')[1];

           // The id goes to index 2 of a padded 11-part array, e.g.
           // DeleteCommon~Language~42~~~~~~~~. SetTableInfo, keyed by the object from the hidden
           // field, then sets this.TableName to Master_Language and PrimaryField to Language_ID.
           string[] strTemp ={Call,"~",Values,"~",TableName,"~~~~~~~~"}; 
            string strinfo=string.Concat(strTemp);

            TableInfo = SetTableInfo( Values , strinfo.Split('~'));
            // Here TableName is the local holding the row id, giving e.g. Language_ID=42; the next
            // call uses this.TableName, the field set by SetTableInfo.
            Where = PrimaryField + "=" +TableName;
            oGenericMethod = new GenericMethod();                      
            // This delete goes straight to Delete_Table rather than DataOperation, and a return
            // above zero counts as success.
            ret = oGenericMethod.Delete_Table( this.TableName, Where);
            if (ret > 0)
            {
                gvwCommon.JSProperties["cpDelete"] = "Success";
                BindCommonMasterGrid(Tabs, Values);
            }
            else
            {
                gvwCommon.JSProperties["cpDelete"] = "Fail";
            }


        }


        // Edit~id loads one row of the table named by the hidden Tab~Object and sends its fields
        // to the client in cpEdit; a non-numeric id ends the handler with no reply.
        if (Call == "Edit")
        {
            string Query = null;
            string EditId = e.Parameters.ToString().Split('~')[1];
            if (!IsNumericKey(EditId))
            {
                return;
            }


            if (hdnCommonGridBind.Value.Contains("~"))
            {
                string Tabs = hdnCommonGridBind.Value.Split('~')[0];
                string Values = hdnCommonGridBind.Value.Split('~')[1];


                //OnCdsl Changes.........
                if (Tabs == "CDSL")
                {
                    if (Values == "Geographical")
                    {
                        // CDSL queries return Description and CDSLCode, looked up by code id in
                        // Master_CdslStaticDataCode. AnnualIncome adds From and To, and Currency
                        // adds its own columns.
                        Query = "Select Geographical_Description as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=Geographical_CdslID) as CDSLCode From Master_Geographical where Geographical_ID=" + EditId + "";
                    }
                    if (Values == "AnnualIncome")
                    {
                        Query = "Select AnnualIncome_Description as Description,AnnualIncome_From as [From],AnnualIncome_To as [To],(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=AnnualIncome_CdslID) as CDSLCode From Master_AnnualIncome where AnnualIncome_ID=" + EditId + "";
                    }
                    if (Values == "Nationality")
                    {
                        Query = "Select Nationality_Description as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=Nationality_CDSLid) as CDSLCode From Master_Nationality where Nationality_id=" + EditId + "";
                    }
                    if (Values == "Education")
                    {
                        Query = "Select edu_education as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=edu_CdslID) as CDSLCode From tbl_master_education where edu_id=" + EditId + "";
                    }
                    if (Values == "LegalStatus")
                    {
                        Query = "Select lgl_legalStatus as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=lgl_CdslID) as CDSLCode From tbl_master_legalStatus where lgl_id=" + EditId + "";
                    }
                    if (Values == "Language")
                    {
                        Query = "Select Language_Name as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=Langauge_CdslID) as CDSLCode From Master_Language where Language_ID=" + EditId + "";
                    }
                    if (Values == "PanExemption")
                    {
                        Query = "Select PanExemptCategory_Description as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=PanExemptCategory_CdslID) as CDSLCode From Master_PanExemptCategory where PanExemptCategory_ID=" + EditId + "";
                    }
                    if (Values == "CdslOccupation")
                    {
                        Query = "Select pro_professionName as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=PRO_CdslID) as CDSLCode From tbl_master_profession where pro_id=" + EditId + "";
                    }

                    if (Values == "Currency")
                    {
                        Query = "Select Currency_Name as Description,Currency_Symbol as Symbol,Currency_AlphaCode as AlphaCode,Currency_InternationalCode as InternationalCode,Currency_DecimalCharacter as DecimalChar,Currency_DecimalPlaces as DecimalPlace,Currency_DecimalPortionName as DecimalPortionName,Currency_DecimalPortionSymbol as DecimalPortionSymbol,Currency_AmountDisplayBasis as AmountDisplayBasis,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=Currency_CDSLID) as CDSLCode From Master_Currency where Currency_ID=" + EditId + "";
                    }

                }
                //OnKRA Changes
                if (Tabs == "KRA")
                {
                    // KRA queries return Description plus CVLCode, NDMLCode and DOTEXCode, each
                    // looked up in Config_KRAStaticData. ContactType adds Prefix, and
                    // KRAAnnualIncome adds From and To.
                    if (Values == "AddressProof")
                    {
                        Query = "Select AddressProof_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AddressProof_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AddressProof_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AddressProof_DotExID) as DOTEXCode From Master_AddressProof where AddressProof_ID=" + EditId + "";
                    }
                    if (Values == "IdentityProof")
                    {
                        Query = "Select IdentityProof_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=IdentityProof_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=IdentityProof_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=IdentityProof_DotExID) as DOTEXCode From Master_IdentityProof where IdentityProof_ID=" + EditId + "";
                    }
                    if (Values == "PanExemptCategory")
                    {
                        Query = "Select PanExemptCategory_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PanExemptCategory_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PanExemptCategory_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PanExemptCategory_DotExID) as DOTEXCode From Master_PanExemptCategory where PanExemptCategory_ID=" + EditId + "";
                    }
                    if (Values == "IndividualStatus")
                    {
                        Query = "Select lgl_legalStatus as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=lgl_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=lgl_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=lgl_DotExID) as DOTEXCode From tbl_master_legalStatus where lgl_id=" + EditId + "";
                    }
                    if (Values == "NRIStatusProof")
                    {
                        Query = "Select NRIStatusProof_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NRIStatusProof_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NRIStatusProof_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NRIStatusProof_DotExID) as DOTEXCode From Master_NRIStatusProof where NRIStatusProof_ID=" + EditId + "";
                    }
                    if (Values == "NonIndividualStatus")
                    {
                        Query = "Select NonIndividualStatus_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NonIndividualStatus_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NonIndividualStatus_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NonIndividualStatus_DotExID) as DOTEXCode From Master_NonIndividualStatus where NonIndividualStatus_ID=" + EditId + "";
                    }
                    if (Values == "Occupation")
                    {
                        Query = "Select pro_professionName as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PRO_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PRO_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PRO_DotExID) as DOTEXCode From tbl_master_profession where pro_id=" + EditId + "";
                    }
                    if (Values == "PoliticalConnection")
                    {
                        Query = "Select PoliticalConnection_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PoliticalConnection_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PoliticalConnection_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PoliticalConnection_DotExID) as DOTEXCode From Master_PoliticalConnection where PoliticalConnection_ID=" + EditId + "";
                    }
                    if (Values == "MaritalStatus")
                    {
                        Query = "Select mts_maritalStatus as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=mts_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=mts_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=mts_DotExID) as DOTEXCode From tbl_master_maritalstatus where mts_id=" + EditId + "";
                    }
                    if (Values == "State")
                    {
                        Query = "Select state as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=State_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=State_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=State_DotExID) as DOTEXCode From tbl_master_state where id=" + EditId + "";
                    }
                    if (Values == "Country")
                    {
                        Query = "Select cou_country as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Country_CvlID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Country_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Country_DotExID) as DOTEXCode From tbl_master_country where cou_id=" + EditId + "";
                    }
                    if (Values == "ContactType")
                    {
                        Query = "Select cnttpy_contactType as Description,cnt_prefix as Prefix,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=ContactType_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=ContactType_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=ContactType_DotExID) as DOTEXCode From tbl_master_contacttype where cnttpy_id=" + EditId + "";
                    }
                    if (Values == "KRANationality")
                    {
                        Query = "Select Nationality_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Nationality_CVLid) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Nationality_NDMLid) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Nationality_DotExid) as DOTEXCode From Master_Nationality where Nationality_id=" + EditId + "";
                    }
                    if (Values == "KRAAnnualIncome")
                    {
                        Query = "Select  AnnualIncome_Description as Description,AnnualIncome_From as [From],AnnualIncome_To as [To],(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AnnualIncome_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AnnualIncome_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AnnualIncome_DotExID) as DOTEXCode From Master_AnnualIncome where AnnualIncome_ID=" + EditId + "";
                    }

                }

                oGenericMethod = new GenericMethod();
                DataTable dt = oGenericMethod.GetDataTable(Query);
                if (dt.Rows.Count > 0 && dt != null)
                {
                    // Only the first returned row is read; a DBNull description becomes an empty
                    // string through ToString.
                    string Description = dt.Rows[0]["Description"].ToString();
                    // Each optional column below is read the same way: empty when the query lacks
                    // the column or the value is DBNull, otherwise its text. One block can
                    // therefore serve every table, since CDSL rows never carry the KRA code
                    // columns and KRA rows never carry CDSLCode.
                    string Prefix = string.Empty;
                    if (dt.Columns.Contains("Prefix"))
                    {
                        if (dt.Rows[0]["Prefix"] != DBNull.Value)
                        {
                            Prefix = dt.Rows[0]["Prefix"].ToString();
                        }
                    }
                    else
                    {
                        Prefix = "";
                    }
                    string CdslCode = string.Empty;
                    if (dt.Columns.Contains("CDSLCode"))
                    {
                        if (dt.Rows[0]["CDSLCode"] != DBNull.Value)
                        {
                            CdslCode = dt.Rows[0]["CDSLCode"].ToString();
                        }
                    }
                    else
                    {
                        CdslCode = "";
                    }
                    string CvlCode = string.Empty;
                    if (dt.Columns.Contains("CVLCode"))
                    {
                        if (dt.Rows[0]["CVLCode"] != DBNull.Value)
                        {
                            CvlCode = dt.Rows[0]["CVLCode"].ToString();
                        }
                    }
                    else
                    {
                        CvlCode = "";
                    }
                    string NdmlCode = string.Empty;
                    if (dt.Columns.Contains("NDMLCode"))
                    {
                        if (dt.Rows[0]["NDMLCode"] != DBNull.Value)
                        {
                            NdmlCode = dt.Rows[0]["NDMLCode"].ToString();
                        }
                    }
                    else
                    {
                        NdmlCode = "";
                    }
                    string DotExCode = string.Empty;
                    if (dt.Columns.Contains("DOTEXCode"))
                    {
                        if (dt.Rows[0]["DOTEXCode"] != DBNull.Value)
                        {
                            DotExCode = dt.Rows[0]["DOTEXCode"].ToString();
                        }
                    }
                    else
                    {
                        DotExCode = "";
                    }
                    //OnAnnual Income
                    string From = string.Empty;
                    if (dt.Columns.Contains("From"))
                    {
                        if (dt.Rows[0]["From"] != DBNull.Value)
                        {
                            From = dt.Rows[0]["From"].ToString();
                        }
                    }
                    else
                    {
                        From = "";
                    }
                    string To = string.Empty;
                    if (dt.Columns.Contains("To"))
                    {
                        if (dt.Rows[0]["To"] != DBNull.Value)
                        {
                            To = dt.Rows[0]["To"].ToString();
                        }
                    }
                    else
                    {
                        To = "";
                    }
                    //Common: convert 0 to empty
                    if (CdslCode == "0")
                    {
                        // A code of 0 is sent as empty, the same as an absent code, for all four
                        // code columns.
                        CdslCode = "";
                    }
                    if (CvlCode == "0")
                    {
                        CvlCode = "";
                    }
                    if (NdmlCode == "0")
                    {
                        NdmlCode = "";
                    }
                    if (DotExCode == "0")
                    {
                        DotExCode = "";
                    }
                    // Currency values
                    string Symbol=string.Empty;
                    // The currency columns exist only in the CDSL Currency query; for every other
                    // table they stay empty.
                    if (dt.Columns.Contains("Symbol"))
                    {
                        if (dt.Rows[0]["Symbol"] != DBNull.Value)
                        {
                            Symbol = dt.Rows[0]["Symbol"].ToString();
                        }
                    }
                    else
                    {
                        Symbol = "";
                    }
                    string AlphaCode = string.Empty;
                    if (dt.Columns.Contains("AlphaCode"))
                    {
                        if (dt.Rows[0]["AlphaCode"] != DBNull.Value)
                        {
                            AlphaCode = dt.Rows[0]["AlphaCode"].ToString();
                        }
                    }
                    else
                    {
                        AlphaCode = "";
                    }
                    string InternationalCode = string.Empty;
                    if (dt.Columns.Contains("InternationalCode"))
                    {
                        if (dt.Rows[0]["InternationalCode"] != DBNull.Value)
                        {
                            InternationalCode = dt.Rows[0]["InternationalCode"].ToString();
                        }
                    }
                    else
                    {
                        InternationalCode = "";
                    }
                    string DecimalChar = string.Empty;
                    if (dt.Columns.Contains("DecimalChar"))
                    {
                        if (dt.Rows[0]["DecimalChar"] != DBNull.Value)
                        {
                            DecimalChar = dt.Rows[0]["DecimalChar"].ToString();
                        }
                    }
                    else
                    {
                        DecimalChar = "";
                    }
                    string DecimalPlace = string.Empty;
                    if (dt.Columns.Contains("DecimalPlace"))
                    {
                        if (dt.Rows[0]["DecimalPlace"] != DBNull.Value)
                        {
                            DecimalPlace = dt.Rows[0]["DecimalPlace"].ToString();
                        }
                    }
                    else
                    {
                        DecimalPlace = "";
                    }
                    string DecimalPortionName = string.Empty;
                    if (dt.Columns.Contains("DecimalPortionName"))
                    {
                        if (dt.Rows[0]["DecimalPortionName"] != DBNull.Value)
                        {
                            DecimalPortionName = dt.Rows[0]["DecimalPortionName"].ToString();
                        }
                    }
                    else
                    {
                        DecimalPortionName = "";
                    }
                    string DecimalPortionSymbol = string.Empty;
                    if (dt.Columns.Contains("DecimalPortionSymbol"))
                    {
                        if (dt.Rows[0]["DecimalPortionSymbol"] != DBNull.Value)
                        {
                            DecimalPortionSymbol = dt.Rows[0]["DecimalPortionSymbol"].ToString();
                        }
                    }
                    else
                    {
                        DecimalPortionSymbol = "";
                    }
                    string AmountDisplayBasis = string.Empty;
                    if (dt.Columns.Contains("AmountDisplayBasis"))
                    {
                        if (dt.Rows[0]["AmountDisplayBasis"] != DBNull.Value)
                        {
                            AmountDisplayBasis = dt.Rows[0]["AmountDisplayBasis"].ToString();
                        }
                    }
                    else
                    {
                        AmountDisplayBasis = "";
                    }


                    // cpEdit always starts with id~CDSL~CVL~NDML~DOTEX~Description, e.g.
                    // 7~12~~~~North Zone for a CDSL row. AnnualIncome and KRAAnnualIncome append
                    // From~To, ContactType appends Prefix, and Currency appends eight currency
                    // fields. The client must split in this same order.
                    if (Values == "AnnualIncome" || Values == "KRAAnnualIncome")
                    {
                        gvwCommon.JSProperties["cpEdit"] = EditId + "~" + CdslCode + "~" + CvlCode + "~" + NdmlCode + "~" + DotExCode + "~" + Description + "~" + From + "~" + To;

                    }
                    else if (Values == "ContactType")
                    {
                        gvwCommon.JSProperties["cpEdit"] = EditId + "~" + CdslCode + "~" + CvlCode + "~" + NdmlCode + "~" + DotExCode + "~" + Description + "~" + Prefix;

                    }
                    else if (Values == "Currency")
                    {
                        gvwCommon.JSProperties["cpEdit"] = EditId + "~" + CdslCode + "~" + CvlCode + "~" + NdmlCode + "~" + DotExCode + "~" + Description + "~" + Symbol + "~" + AlphaCode + "~" + InternationalCode + "~" + DecimalChar + "~" + DecimalPlace + "~" + DecimalPortionName + "~" + DecimalPortionSymbol + "~" + AmountDisplayBasis ;
                    }
                    else
                    {
                        gvwCommon.JSProperties["cpEdit"] = EditId + "~" + CdslCode + "~" + CvlCode + "~" + NdmlCode + "~" + DotExCode + "~" + Description;
                    }
                }
            }
        }
    }
    #endregion
    #region SQLFunction


    /// <summary>
    /// Maps a table key to its table, column list and values from strSplit, writing TableName,
    /// FieldName and FieldValue; values start at index 2. PrimaryField becomes the last column,
    /// e.g. Geographical_ID, and Table~Columns~Values is returned. An unknown key leaves the fields
    /// as they were. Some keys share a table, e.g. LegalStatus and IndividualStatus, so both tabs
    /// edit the same rows.
    /// </summary>
    string SetTableInfo(string CallFor, string[] strSplit)
    {
        //CDSL OnChanges Start................
        if (CallFor == "Geographical")
        {
            TableName = "Master_Geographical";
            FieldName = "Geographical_Description,Geographical_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "AnnualIncome")
        {
            TableName = "Master_AnnualIncome";
            FieldName = "AnnualIncome_Description,AnnualIncome_From,AnnualIncome_To,AnnualIncome_ID";
            // Three values, e.g. Low, 0 and 100000, become Low','0','100000 to match the three
            // non-key columns.
            FieldValue = strSplit[2] + "','" + strSplit[3] + "','" + strSplit[4];
        }
        if (CallFor == "Nationality")
        {
            TableName = "Master_Nationality";
            FieldName = "Nationality_Description,Nationality_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "Education")
        {
            TableName = "tbl_master_education";
            FieldName = "edu_education,edu_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "LegalStatus")
        {
            TableName = "tbl_master_legalStatus";
            FieldName = "lgl_legalStatus,lgl_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "Language")
        {
            TableName = "Master_Language";
            FieldName = "Language_Name,Language_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "PanExemption")
        {
            TableName = "Master_PanExemptCategory";
            FieldName = "PanExemptCategory_Description,PanExemptCategory_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "CdslOccupation")
        {
            TableName = "tbl_master_profession";
            FieldName = "pro_professionName,pro_id";
            FieldValue = strSplit[2];
        }
        if (CallFor == "Currency")
        {
            TableName = "Master_Currency";
            FieldName = "Currency_Name,Currency_Symbol,Currency_AlphaCode,Currency_InternationalCode,Currency_DecimalCharacter,Currency_DecimalPlaces,Currency_DecimalPortionName,Currency_DecimalPortionSymbol,Currency_AmountDisplayBasis,Currency_ID";
            // Nine values from indexes 2 to 10 fill the nine non-key currency columns, so the
            // array must have at least 11 parts.
            FieldValue = strSplit[2] + "','" + strSplit[3] + "','" + strSplit[4] + "','" + strSplit[5] + "','" + strSplit[6] + "','" + strSplit[7] + "','" + strSplit[8] + "','" + strSplit[9] + "','" + strSplit[10];
        }

        if (CallFor == "CDSLStaticData")//Dynamic Insert------including dynamic column 
        {
            // Index 5 supplies CdslStaticData_SubTypeCode as the fourth value, after the
            // description, field name and type code from indexes 2 to 4.
            TableName = "Master_CdslStaticDataCode";
            string Dynamic = strSplit[5];
            if (Dynamic != "" || Dynamic != string.Empty)
            {
                FieldName = "CdslStaticData_Description,CdslStaticData_FieldName,CdslStaticData_TypeCode,CdslStaticData_SubTypeCode,CdslStaticData_ID";
                FieldValue = strSplit[2] + "','" + strSplit[3] + "','" + strSplit[4] + "','" + Dynamic;
            }
            else
            {
                FieldName = "CdslStaticData_Description,CdslStaticData_FieldName,CdslStaticData_TypeCode,CdslStaticData_ID";
                FieldValue = strSplit[2] + "','" + strSplit[3] + "','" + strSplit[4];
            }
        }
        //CDSL OnChanges End..............
        //KRA OnChanges Start............
        if (CallFor == "AddressProof")
        {
            TableName = "Master_AddressProof";
            FieldName = "AddressProof_Description,AddressProof_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "IdentityProof")
        {
            TableName = "Master_IdentityProof";
            FieldName = "IdentityProof_Description,IdentityProof_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "PanExemptCategory")
        {
            TableName = "Master_PanExemptCategory";
            FieldName = "PanExemptCategory_Description,PanExemptCategory_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "IndividualStatus")
        {
            TableName = "tbl_master_legalStatus";
            FieldName = "lgl_legalStatus,lgl_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "NRIStatusProof")
        {
            TableName = "Master_NRIStatusProof";
            FieldName = "NRIStatusProof_Description,NRIStatusProof_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "NonIndividualStatus")
        {
            TableName = "Master_NonIndividualStatus";
            FieldName = "NonIndividualStatus_Description,NonIndividualStatus_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "Occupation")
        {
            TableName = "tbl_master_profession";
            FieldName = "pro_professionName,pro_id";
            FieldValue = strSplit[2];
        }
        if (CallFor == "PoliticalConnection")
        {
            TableName = "Master_PoliticalConnection";
            FieldName = "PoliticalConnection_Description,PoliticalConnection_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "State")
        {
            TableName = "tbl_master_state";
            // The key column here is ID, so Where reads ID=id.
            FieldName = "state,ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "MaritalStatus")
        {
            TableName = "tbl_master_maritalstatus";
            FieldName = "mts_maritalStatus,mts_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "Country")
        {
            TableName = "tbl_master_country";
            FieldName = "cou_country,cou_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "ContactType")
        {
            // Two values: the contact type and its prefix.
            TableName = "tbl_Master_ContactType";
            FieldName = "cnttpy_contactType,cnt_prefix,cnttpy_id";
            FieldValue = strSplit[2] + "','" + strSplit[3];
        }
        if (CallFor == "KRANationality")
        {
            TableName = "Master_Nationality";
            FieldName = "Nationality_Description,Nationality_ID";
            FieldValue = strSplit[2];
        }
        if (CallFor == "KRAAnnualIncome")
        {
            TableName = "Master_AnnualIncome";
            FieldName = "AnnualIncome_Description,AnnualIncome_From,AnnualIncome_To,AnnualIncome_ID";
            FieldValue = strSplit[2] + "','" + strSplit[3] + "','" + strSplit[4];
        }
        if (CallFor == "KRAStaticData")
        {
            TableName = "Config_KRAStaticData";
            // Six values from indexes 2 to 7 fill value, type, type code, code, sub code and KRA
            // id in that order. The type at index 3 is also kept in KRAFieldTypeValue.
            FieldName = "KRAStaticData_Value,KRAStaticData_Type,KRAStaticData_TypeCode,KRAStaticData_Code,KRAStaticData_SubCode,KRAStaticData_KRAId,KRAStaticData_ID";
            FieldValue = strSplit[2] + "','" + strSplit[3] + "','" + strSplit[4] + "','" + strSplit[5] + "','" + strSplit[6] + "','" + strSplit[7];
            KRAFieldTypeValue = strSplit[3];
        }
        //KRA OnChange End....

        PrimaryField = FieldName.Split(',')[FieldName.Split(',').Length - 1];
        // E.g. Master_Geographical~Geographical_Description,Geographical_ID~North Zone; callers
        // store it in TableInfo.
        return TableName + "~" + FieldName + "~" + FieldValue;
    }

    //KRA begin
    protected void BindCommonMasterGrid(string selectedTab, string selectedObject)
    {
        // Loads gvwCommon for a tab and object and shows only the code columns that tab uses. Null
        // arguments do nothing, and a tab other than CDSL or KRA leaves column visibility
        // unchanged.
        if (selectedTab != null && selectedObject != null)
        {

            string Query = null;

            if (selectedTab == "CDSL")
            {
                if (selectedObject == "Geographical")
                {
                    // Every query returns ID and Description plus the code columns of its tab,
                    // ordered by description.
                    Query = "Select Geographical_ID as ID,Geographical_Description as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=Geographical_CdslID) as CDSLCode From Master_Geographical Order By Geographical_Description";
                }
                if (selectedObject == "AnnualIncome")
                {
                    Query = "Select AnnualIncome_ID as ID,AnnualIncome_Description as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=AnnualIncome_CdslID) as CDSLCode From Master_AnnualIncome Order By AnnualIncome_Description";
                }
                if (selectedObject == "Nationality")
                {
                    Query = "Select Nationality_id as ID,Nationality_Description as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=Nationality_CDSLid) as CDSLCode From Master_Nationality Order By Nationality_Description";
                }
                if (selectedObject == "Education")
                {
                    Query = "Select edu_id as ID,edu_education as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=edu_CdslID) as CDSLCode From tbl_master_education Order By edu_education";
                }
                if (selectedObject == "LegalStatus")
                {
                    Query = "Select lgl_id as ID,lgl_legalStatus as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=lgl_CdslID) as CDSLCode From tbl_master_legalStatus Order By lgl_legalStatus";
                }
                if (selectedObject == "Language")
                {
                    Query = "Select Language_ID as ID,Language_Name as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=Langauge_CdslID) as CDSLCode From Master_Language Order By Language_Name";
                }
                if (selectedObject == "PanExemption")
                {
                    Query = "Select PanExemptCategory_ID as ID,PanExemptCategory_Description as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=PanExemptCategory_CdslID) as CDSLCode From Master_PanExemptCategory Order By PanExemptCategory_Description";
                }
                if (selectedObject == "CdslOccupation")
                {
                    Query = "Select pro_id as ID,pro_professionName as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=PRO_CdslID) as CDSLCode From tbl_master_profession Order By pro_professionName";
                }
                if (selectedObject == "Currency")
                {
                    Query = "Select Currency_ID as ID,Currency_Name as Description,(select CdslStaticData_TypeCode From Master_CdslStaticDataCode where CdslStaticData_ID=Currency_CDSLID) as CDSLCode From Master_Currency Order By Currency_Name";
                }
                // CDSL view shows CDSLCode and hides the three KRA code columns.
                gvwCommon.Columns["No."].Visible = true;
                gvwCommon.Columns["Description"].Visible = true;
                gvwCommon.Columns["CDSLCode"].Visible = true;
                gvwCommon.Columns["CVLCode"].Visible = false;
                gvwCommon.Columns["NDMLCode"].Visible = false;
                gvwCommon.Columns["DOTEXCode"].Visible = false;
            }

            else if (selectedTab == "KRA")
            {
                //KRA OnChanges Start
                if (selectedObject == "AddressProof")
                {
                    Query = "Select AddressProof_ID as ID,AddressProof_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AddressProof_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AddressProof_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AddressProof_DotExID) as DOTEXCode From Master_AddressProof Order By AddressProof_Description";
                }
                if (selectedObject == "IdentityProof")
                {
                    Query = "Select IdentityProof_ID as ID,IdentityProof_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=IdentityProof_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=IdentityProof_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=IdentityProof_DotExID) as DOTEXCode From Master_IdentityProof Order By IdentityProof_Description";
                }
                if (selectedObject == "PanExemptCategory")
                {
                    Query = "Select PanExemptCategory_ID as ID,PanExemptCategory_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PanExemptCategory_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PanExemptCategory_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PanExemptCategory_DotExID) as DOTEXCode From Master_PanExemptCategory Order By PanExemptCategory_Description";
                }
                if (selectedObject == "IndividualStatus")
                {
                    Query = "Select lgl_id as ID,lgl_legalStatus as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=lgl_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=lgl_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=lgl_DotExID) as DOTEXCode From tbl_master_legalStatus Order By lgl_legalStatus";
                }
                if (selectedObject == "NRIStatusProof")
                {
                    Query = "Select NRIStatusProof_ID as ID,NRIStatusProof_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NRIStatusProof_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NRIStatusProof_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NRIStatusProof_DotExID) as DOTEXCode From Master_NRIStatusProof Order By NRIStatusProof_Description";
                }
                if (selectedObject == "NonIndividualStatus")
                {
                    Query = "Select NonIndividualStatus_ID as ID,NonIndividualStatus_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NonIndividualStatus_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NonIndividualStatus_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=NonIndividualStatus_DotExID) as DOTEXCode From Master_NonIndividualStatus Order By NonIndividualStatus_Description";
                }
                if (selectedObject == "Occupation")
                {
                    Query = "Select pro_id as ID,pro_professionName as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PRO_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PRO_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PRO_DotExID) as DOTEXCode From tbl_master_profession Order By pro_professionName";
                }
                if (selectedObject == "PoliticalConnection")
                {
                    Query = "Select PoliticalConnection_ID as ID,PoliticalConnection_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PoliticalConnection_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PoliticalConnection_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=PoliticalConnection_DotExID) as DOTEXCode From Master_PoliticalConnection Order By PoliticalConnection_Description";
                }
                if (selectedObject == "MaritalStatus")
                {
                    Query = "Select mts_id as ID,mts_maritalStatus as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=mts_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=mts_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=mts_DotExID) as DOTEXCode From tbl_master_maritalstatus Order By mts_maritalStatus";
                }
                if (selectedObject == "State")
                {
                    Query = "Select id as ID,state as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=State_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=State_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=State_DotExID) as DOTEXCode From tbl_master_state Order By state";
                }
                if (selectedObject == "Country")
                {
                    Query = "Select cou_id as ID,cou_country as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Country_CvlID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Country_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Country_DotExID) as DOTEXCode From tbl_master_country Order By cou_country";
                }
                if (selectedObject == "ContactType")
                {
                    Query = "Select cnttpy_id as ID,cnttpy_contactType as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=ContactType_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=ContactType_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=ContactType_DotExID) as DOTEXCode From tbl_master_contacttype Order By cnttpy_contactType";
                }
                if (selectedObject == "KRANationality")
                {
                    Query = "Select Nationality_id as ID,Nationality_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Nationality_CVLid) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Nationality_NDMLid) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=Nationality_DotExid) as DOTEXCode From Master_Nationality Order By Nationality_Description";
                }
                if (selectedObject == "KRAAnnualIncome")
                {
                    Query = "Select AnnualIncome_ID as ID,AnnualIncome_Description as Description,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AnnualIncome_CVLID) as CVLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AnnualIncome_NDMLId) as NDMLCode,(select KRAStaticData_Code From Config_KRAStaticData where KRAStaticData_ID=AnnualIncome_DotExID) as DOTEXCode From Master_AnnualIncome Order By AnnualIncome_Description";
                }

                // KRA view is the reverse of the CDSL setting.
                gvwCommon.Columns["No."].Visible = true;
                gvwCommon.Columns["Description"].Visible = true;
                gvwCommon.Columns["CVLCode"].Visible = true;
                gvwCommon.Columns["NDMLCode"].Visible = true;
                gvwCommon.Columns["DOTEXCode"].Visible = true;
                gvwCommon.Columns["CDSLCode"].Visible = false;
                //KRA OnChanges End
            }
           
            oGenericMethod = new GenericMethod();
            oAspxHelper = new AspxHelper();

            DataTable dt = oGenericMethod.GetDataTable(Query);
            // BindGrid is skipped when the query returns no rows.
            if (dt.Rows.Count > 0)
            {
                oAspxHelper.BindGrid(dt, gvwCommon);
            }
        }
    }

    //KRA end

    //KRA verifying
    bool GvBindValues()
    {
        // Takes the text before the first comma of FieldValue, drops apostrophes and splits on
        // single spaces. Low','0','100000 gives Low, and North Zone gives North and Zone. Two
        // spaces in a row produce an empty word.
        string[] strAll = FieldValue.Split(',')[0].Replace("'", "").Split(' ');
        string strColumnName = FieldName.Split(',')[0];//Column name from first of Field Name List
        // Rows are numbered by description, and the key column comes back as KeyValue, e.g.
        // Geographical_ID KeyValue.
        LikeQuerySelect = "Distinct Row_Number() Over(Order By " + strColumnName + ") RowID," + strColumnName + " Description," + PrimaryField + " KeyValue";
        LikeQueryFrom = TableName;
        LikeQueryWhere = string.Empty;
        DataTable dt = new DataTable();
        oGenericMethod = new GenericMethod();
        oAspxHelper = new AspxHelper();
        // For each word, the filter matches a description equal to it, starting with it and a
        // space, containing it between spaces, or ending with a space and it. Only whole words
        // count, so North matches North Zone but not Northern.
        foreach (string param in strAll)
        {
            if (LikeQueryWhere == string.Empty)
            {
                LikeQueryWhere = strColumnName + " ='" + param + "' Or " + strColumnName + " Like '" + param + " %' Or " + strColumnName + " Like '% " + param + " %' Or " + strColumnName + " Like '% " + param + "'";
            }
            else
            {
                // Later words are joined with Or, so a row sharing any one word is a match.
                LikeQueryWhere = LikeQueryWhere + " Or " + strColumnName + " ='" + param + "' Or " + strColumnName + " Like '" + param + " %' Or " + strColumnName + " Like '% " + param + " %' Or " + strColumnName + " Like '% " + param + "'";
            }
        }
        if (TableName == "Config_KRAStaticData")
        {
            // For KRA static data the match must also have the same type; apostrophes in the type
            // are doubled inside the quotes.
            LikeQueryWhere = "KRAStaticData_Type='" + KRAFieldTypeValue.Replace("'", "''") + "' and (" + LikeQueryWhere + ")";
        }
        // Saved because page fields are rebuilt on each request and the exists grid reads the
        // search on a later callback.
        Session["ExistsInfoQuery"] = new string[] { LikeQuerySelect, LikeQueryFrom, LikeQueryWhere };
        // True when at least one row matches.
        return oGenericMethod.IsRowExists(LikeQuerySelect, LikeQueryFrom, LikeQueryWhere, null, null);
    }
    //KRA verifying

    bool IsNumericKey(string value)
    {
        long key;
        // Accepts what long.TryParse accepts with default styles: an optional sign and surrounding
        // spaces. 12, -5 and " 12" pass, while 1.5, 12a and empty fail. Callers append the
        // original string, not the parsed number.
        return long.TryParse(value, out key);
    }

    //Delete is for page access DelAdd, Delete or All
    bool HasDeleteAccess()
    {
        // A missing session value becomes an empty string and fails; after trimming, the
        // comparison is exact and case-sensitive.
        string access = Convert.ToString(Session["PageAccess"]).Trim();
        return access == "DelAdd" || access == "Delete" || access == "All";
    }

    #endregion

    #region DataOperation
    /// <summary>
    /// Runs an insert, update or delete through the stored-procedure wrapper of GenericMethod,
    /// using the fields set by SetTableInfo and the caller. Returns the procedure's DataTable, or
    /// null when no branch runs, such as an Insert or Update with an empty FieldValue.
    /// </summary>
    protected DataTable DataOperation(string WhichOperation)
    {
        DataTable dt = null;
        oGenericMethod = new GenericMethod();
        string strMrhavc;
        string strTmrhavc;
        if (WhichOperation == "Insert" && FieldValue != string.Empty)
        {
            oGenericMethod = new GenericMethod();
            // Insert rewrites FieldValue itself with the converted text, so later readers such as
            // GvBindValues in the Continue branch see the converted value.
            FieldValue = oGenericMethod.ConvertSpecialCharStringForDB(FieldValue);
            // The key column is cut from FieldName and the values are wrapped in quotes. This
            // gives e.g. SPECIFICCOL~Master_Geographical~Geographical_Description~'North Zone'
            // when the conversion leaves the text as it is.
            dt = oGenericMethod.CallGeneric_StoreProcedure("InsertIntoTable", "SPECIFICCOL~" + TableName + "~" + FieldName.Substring(0, FieldName.LastIndexOf(',')) + "~'" + FieldValue + "'");
        }
        if (WhichOperation == "Update" && FieldValue != string.Empty)
        {

            // Update sends '^' in place of commas between column names and between quoted values.
            // For AnnualIncome with Where AnnualIncome_ID=3 the argument is
            // Update~Master_AnnualIncome~AnnualIncome_Description^AnnualIncome_From^AnnualIncome_To~'Low'^'0'^'100000'~AnnualIncome_ID=3,
            // when the conversion leaves the values as they are.
            strMrhavc = FieldName.Substring(0, FieldName.LastIndexOf(','));
            strMrhavc = strMrhavc.Replace(",", "^");
            // Unlike Insert, the converted text goes to a local, and FieldValue is left unchanged.
            strTmrhavc = oGenericMethod.ConvertSpecialCharStringForDB(FieldValue);
            strTmrhavc = strTmrhavc.Replace("','", "'^'");
            oGenericMethod = new GenericMethod();
            dt = oGenericMethod.CallGeneric_StoreProcedure("UpdateTableWhere", "Update~" + TableName + "~" + strMrhavc + "~'" + strTmrhavc + "'~" + Where);

        }
        if (WhichOperation == "Delete")
        {
            // Delete needs only TableName and Where; FieldValue is not checked.
            dt = oGenericMethod.CallGeneric_StoreProcedure("DeleteFromTableWhere", "SPECIFICCOL~" + TableName + "~" + Where);
        }
        return dt;

    }
    #endregion

    #region import

    /// <summary>
    /// Reads the first worksheet of the uploaded file with Aspose.Cells and copies the first four
    /// cells of each row into a four-column string table. The table is converted to XML and passed
    /// to the CDSL_Mastertables stored procedure with the target table from hdntablename and the
    /// user id.
    /// </summary>
    private void import(string path)
    {
        string Column1 = "";
        string Column2 = "";
        string Column3 = "";
        string Column4 = "";
        int cnt = 0;
        GenericStoreProcedure gsp;
        Converter xml = new Converter();
        Workbook workbook = new Workbook();
        // ImportXml loads the file into the new workbook, and only Worksheets[0] is read after
        // that.
        workbook.ImportXml(path, "mastertable", 0, 0);
        Worksheet worksheet = workbook.Worksheets[0];

        DataTable dtPayment = new DataTable();
        dtPayment.Rows.Clear();

     
        // All four columns are strings whatever the cell types, since each value is read through
        // ToString.
        dtPayment.Columns.Add(new DataColumn("Column1", typeof(string)));
        dtPayment.Columns.Add(new DataColumn("Column2", typeof(string)));
        dtPayment.Columns.Add(new DataColumn("Column3", typeof(string)));
        dtPayment.Columns.Add(new DataColumn("Column4", typeof(string)));
       

        // Data starts at row index 2, so the first two sheet rows are skipped, and MaxRow is
        // inclusive. With MaxRow 5, the rows at indexes 2 to 5 give four table rows.
        for (int z = 2; z <= worksheet.Cells.MaxRow; z++)
        {
            if (z == 2)
            {
                cnt = worksheet.Cells.MaxRow;
            }

            if (z > cnt)
            {
                break;
            }
            // Reset for each row, so an empty cell gives an empty string rather than the value
            // from the previous row.
            Column1 = Column2 = Column3 = Column4 = "";


            if (worksheet.Cells[z, 0].Value != null)
                Column1 = worksheet.Cells[z, 0].Value.ToString();

            if (worksheet.Cells[z, 1].Value != null)
                Column2 = worksheet.Cells[z, 1].Value.ToString();

            if (worksheet.Cells[z, 2].Value != null)
                Column3 = worksheet.Cells[z, 2].Value.ToString();

            if (worksheet.Cells[z, 3].Value != null)
                Column4 = worksheet.Cells[z, 3].Value.ToString();

            DataRow dr;
            dr = dtPayment.NewRow();
            dr["Column1"] = Column1.ToString();
            dr["Column2"] = Column2.ToString();
            dr["Column3"] = Column3.ToString();
            dr["Column4"] = Column4.ToString();
            dtPayment.Rows.Add(dr);
            dtPayment.AcceptChanges();
        }

        string strupload = "";
        // ConvertDataTableToXML turns the four-column table into the XML string sent as the first
        // parameter.
        strupload = xml.ConvertDataTableToXML(dtPayment);
        // The target table name comes from the hidden field, trimmed; the sheet data is not
        // compared with it here.
        string Tablename = hdntablename.Value.ToString().Trim();

        string[] Parameter = new string[3];
        // Each parameter is one string of name, ParamDBType, a number, the value and ParamType
        // joined by '|'; the XML parameter uses -1 as that number.
        Parameter[0] =
               "XML" + "|" + GenericStoreProcedure.ParamDBType.Text + "|" + "-1" + "|" + strupload + "|" + GenericStoreProcedure.ParamType.IN;
        Parameter[1] = "Tablename" + "|" + GenericStoreProcedure.ParamDBType.Text + "|" + "250" + "|" + Tablename + "|" + GenericStoreProcedure.ParamType.IN;
        // The upload handler checks Session userid before calling import, so ToString here has a
        // value.
        Parameter[2] = "user" + "|" + GenericStoreProcedure.ParamDBType.Integer + "|" + "10" + "|" + Session["userid"].ToString() + "|" + GenericStoreProcedure.ParamType.IN;

            gsp = new GenericStoreProcedure();
            gsp.Procedure_String(Parameter, "CDSL_Mastertables");//parameter name,Storeprocedure name

    }
    #endregion

}
