public partial class MasterTables
{
    protected global::DevExpress.Web.ASPxCallbackPanel.ASPxCallbackPanel CbpContainer;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView gvwCommon;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView GvExistsInfo;
    protected global::System.Web.UI.WebControls.HiddenField hdnCommonGridBind;
    protected global::System.Web.UI.WebControls.HiddenField hdnhedeartext;
    protected global::System.Web.UI.WebControls.HiddenField hdnEditID;
    protected global::System.Web.UI.WebControls.HiddenField hdntablename;
    protected global::System.Web.UI.WebControls.FileUpload FileUpload;
}
