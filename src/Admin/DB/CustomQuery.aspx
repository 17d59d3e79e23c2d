<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../../CustomQuery.aspx.cs" Inherits="Admin_DB_CustomQuery" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Custom Query</title>
    <style>.dxpc { position: fixed; top: 80px; left: 30%; background: #fff; border: 1px solid #888; padding: 8px; } #divFound div { cursor: pointer; }</style>
    <script type="text/javascript">
        var lastCall = '', message = '', ajaxQuery = '';
        function $(id) { return document.getElementById(id); }
        function SignOff() { location.href = '/SignIn.axd?ReturnUrl=' + encodeURIComponent(location.pathname); }
        function Page_Load() { cLblMessage.SetText(''); }
        function Attr(text) { return text.replace(/&/g, '&amp;').replace(/"/g, '&quot;'); }
        function Reset() { $('hdn_ExecutedParamValue').value = ''; }
        function ResetAll() {
            Reset();
            cMemoQuery.SetText(''); cMemoDeclareQuery.SetText(''); ctxtSaveAs.SetText('');
            clstQuery.SetSelectedIndex(-1);
            $('hdnQueryListId').value = ''; $('hdn_QueryShortName').value = '';
        }
        function Call(arg) { lastCall = arg.split('~')[0]; cCbpCustomQuery.PerformCallback(arg); }
        function Query_Selected(s) { $('hdnQueryListId').value = s.GetValue(); Call('QueryList~' + s.GetValue()); }
        function Option_Go() {
            var option = ccmbSelectOption.GetText(), name = ctxtSaveAs.GetText().trim(), id = $('hdnQueryListId').value;
            if (option != 'Remove' && name == '') { alert('Please enter a name.'); return; }
            if (option != 'Save As' && id == '') { alert('Please choose a saved query.'); return; }
            if (option == 'Save As') Call('QuerySaveAs~' + name);
            else if (option == 'Update') Call('QueryUpdateAs~' + name);
            else if (confirm('Remove this query?')) Call('QueryRemove~' + id);
        }
        // The declared parameters: "@a varchar(20), @b int" gives ["@a", "@b"].
        function Parameters() {
            var names = [], parts = cMemoDeclareQuery.GetText().split(',');
            for (var i = 0; i < parts.length; i++) if (parts[i].trim() != '') names.push(parts[i].trim().split(/\s+/)[0]);
            return names;
        }
        function Execute() { Call('QueryExecute~' + $('ddlExport').value); }
        function Export(type) { $('btn' + type + 'Export').click(); }
        function CbpCustomQuery_EndCallback(s) {
            var result = s.cpSaveAsResult || s.cpUpdateAsResult || s.cpRemoveAsResult;
            if (s.cpQueryExist) cLblMessage.SetText(s.cpQueryExist);
            if (result) { message = result; Call('QueryBindList~'); return; }
            if (lastCall == 'QueryBindList') { cLblMessage.SetText(message); cgrid.PerformCallback('BindValues~'); }
            if (lastCall == 'QueryList' && s.cpAfterSaveQueryList == 'T') {
                $('hdn_QueryShortName').value = s.cpQueryShortName || '';
                cgrid.PerformCallback('BindValues~');
            }
            if (s.cpShowExecPop) ShowExec(s.cpShowExecPop.split('#')[0], s.cpShowExecPop.split('#')[1], s.cpSetCustomQueryValue || '');
            if (s.cpQueryExecuteInsUp) Export(s.cpQueryExecuteInsUp.split('#')[1]);
            if (s.cpAddValues) {
                var added = s.cpAddValues.split('~')[0];
                alert(added == 'T' ? 'Value added.' : added == 'E' ? 'This text and value exist already.' : 'Value not added. Please try again.');
                cgrid.PerformCallback('BindValues~');
            }
            if (lastCall == 'BindAjaxParam' && s.cpAjaxQuery) {
                ajaxQuery = s.cpAjaxQuery.substring('FindValues@'.length);
                $('txtFindAjaxList').value = ''; $('divFound').innerHTML = '';
                cPopup_Find.Show();
            }
        }
        function ShowExec(state, type, saved) {
            Reset();
            if (state == 'FF') { $('hdn_ExecutedParamValue').value = 'WithoutDeclare'; Export(type); return; }
            if (state == 'SF') { alert('The declare part must be a list of @name type, separated by commas.'); return; }
            var values = {}, pairs = saved.split('^'), html = '', names = Parameters();
            for (var i = 0; i < pairs.length; i++) {
                var at = pairs[i].indexOf('=');
                if (at > 0) values[pairs[i].substring(0, at).trim()] = pairs[i].substring(at + 1).replace(/^'|'$/g, '').replace(/''/g, "'");
            }
            for (var i = 0; i < names.length; i++) {
                var value = values[names[i]] == 'NullValue' ? '' : values[names[i]] || '';
                html += '<div>' + names[i] + ' <input type="text" id="param' + i + '" value="' + Attr(value) + '" />'
                    + ' <input type="button" value="Find" onclick="Find(' + i + ')" /></div>';
            }
            $('divParams').innerHTML = html;
            $('divParams').setAttribute('data-type', type);
            cPopup_ExecQuery.Show();
        }
        function Exec_OK() {
            var names = Parameters(), values = [];
            for (var i = 0; i < names.length; i++) {
                var value = $('param' + i).value;
                values.push(names[i] + '=' + (value == '' ? "'NullValue'" : /^-?\d+(\.\d+)?$/.test(value) ? value : "'" + value.replace(/'/g, "''") + "'"));
            }
            $('hdn_ExecutedParamValue').value = values.join('^');
            cPopup_ExecQuery.Hide();
            cPopup_SaveSetQuery.Show();
        }
        function SaveSet(keep) {
            var type = $('divParams').getAttribute('data-type');
            cPopup_SaveSetQuery.Hide();
            if (keep) Call('ParameterList~' + ($('hdnQueryListId').value == '' ? 'New' : 'Old') + '~' + type); else Export(type);
        }
        function Find(i) { $('hdn_FindTextBox').value = 'param' + i; Call('BindAjaxParam~' + Parameters()[i]); }
        function FindList() {
            var request = new XMLHttpRequest();
            request.open('GET', '/FindValues.axd?query=' + encodeURIComponent(ajaxQuery) + '&letter=' + encodeURIComponent($('txtFindAjaxList').value));
            request.onload = function () {
                var lines = request.responseText.split('\n'), html = '';
                for (var i = 0; i < lines.length; i++) {
                    var pair = lines[i].split('\t');
                    if (pair.length == 2) html += '<div onclick="FindChoose(this)" data-value="' + Attr(pair[1]) + '">' + pair[0].replace(/&/g, '&amp;').replace(/</g, '&lt;') + '</div>';
                }
                $('divFound').innerHTML = html;
            };
            request.send();
        }
        function FindChoose(item) { $('hdn_AjaxValue').value = item.getAttribute('data-value'); $('txtFindAjaxList').value = item.innerHTML; }
        function FindDone() { $($('hdn_FindTextBox').value).value = $('hdn_AjaxValue').value; cPopup_Find.Hide(); }
        function AddValue() {
            var text = $('txtAddText').value.trim(), value = $('txtAddValue').value.trim(), parameter = $('ddlAddParam').value;
            if (text == '' || value == '' || !parameter) { alert('Please enter a parameter, a text and a value.'); return; }
            Call('AddValues~' + text + '~' + value + '~' + parameter + '~' + parameter + '~' + text);
        }
        function ShowAddValue() {
            if ($('hdnQueryListId').value == '') { alert('Please choose a saved query.'); return; }
            var names = Parameters(), list = $('ddlAddParam');
            list.options.length = 0;
            for (var i = 0; i < names.length; i++) list.options.add(new Option(names[i]));
            cPopup_AddParamValue.Show();
        }
    </script>
</head>
<body>
    <form id="frm_CustomQuery" runat="server">
        <asp:HiddenField ID="hdn_ExecutedParamValue" runat="server" />
        <asp:HiddenField ID="hdnQueryListId" runat="server" />
        <asp:HiddenField ID="hdn_QueryShortName" runat="server" />
        <asp:HiddenField ID="hdn_FindTextBox" runat="server" />
        <asp:HiddenField ID="hdn_AddValues" runat="server" />
        <asp:HiddenField ID="hdn_AjaxValue" runat="server" />
        <dxcp:ASPxCallbackPanel ID="CbpCustomQuery" runat="server" ClientInstanceName="cCbpCustomQuery" OnCallback="CbpCustomQuery_Callback"
            ClientSideEvents-EndCallback="CbpCustomQuery_EndCallback">
            <dxe:ASPxListBox ID="lstQuery" runat="server" ClientInstanceName="clstQuery" Rows="8" ClientSideEvents-SelectedIndexChanged="Query_Selected" />
            <div>
                <asp:Label ID="lblQueryDeclare" runat="server" Text="Declare" />
                <div id="divAddValue" runat="server" visible="false">
                    <dxe:ASPxButton ID="btnAddParamValue" runat="server" Text="Parameter values" ClientSideEvents-Click="ShowAddValue" />
                </div>
                <dxe:ASPxMemo ID="MemoDeclareQuery" runat="server" ClientInstanceName="cMemoDeclareQuery" Rows="3" Columns="80" />
            </div>
            <div>
                <asp:Label ID="lblQuery" runat="server" Text="Query" />
                <dxe:ASPxMemo ID="MemoQuery" runat="server" ClientInstanceName="cMemoQuery" Rows="8" Columns="80" />
            </div>
            <dxe:ASPxComboBox ID="cmbSelectOption" runat="server" ClientInstanceName="ccmbSelectOption">
                <asp:ListItem>Save As</asp:ListItem><asp:ListItem>Update</asp:ListItem><asp:ListItem>Remove</asp:ListItem>
            </dxe:ASPxComboBox>
            <dxe:ASPxTextBox ID="txtSaveAs" runat="server" ClientInstanceName="ctxtSaveAs" />
            <dxe:ASPxButton ID="btnSaveAs" runat="server" Text="Go" ClientSideEvents-Click="Option_Go" />
            <asp:DropDownList ID="ddlExport" runat="server">
                <asp:ListItem>CSV</asp:ListItem><asp:ListItem>Excel</asp:ListItem><asp:ListItem>PDF</asp:ListItem>
            </asp:DropDownList>
            <input type="button" id="btnExecute" value="Execute" onclick="Execute()" />
            <dxe:ASPxButton ID="btnReset" runat="server" Text="Reset" ClientSideEvents-Click="ResetAll" />
            <dxe:ASPxLabel ID="lblMessage" runat="server" ClientInstanceName="cLblMessage" />
        </dxcp:ASPxCallbackPanel>
        <dxpc:ASPxPopupControl ID="Popup_SaveSetQuery" runat="server" ClientInstanceName="cPopup_SaveSetQuery" HeaderText="Keep these values for the next run?">
            <dxpc:PopupControlContentControl ID="PopupControlContentControl2" runat="server">
                <dxe:ASPxButton ID="btnSave_QueryValue" runat="server" Text="Yes" ClientSideEvents-Click="function() { SaveSet(true); }" />
                <dxe:ASPxButton ID="btnCancel_QueryValue" runat="server" Text="No" ClientSideEvents-Click="function() { SaveSet(false); }" />
            </dxpc:PopupControlContentControl>
        </dxpc:ASPxPopupControl>
        <dxpc:ASPxPopupControl ID="Popup_ExecQuery" runat="server" ClientInstanceName="cPopup_ExecQuery" HeaderText="Parameter values">
            <dxpc:PopupControlContentControl ID="PopupControlContentControl1" runat="server">
                <div id="divParams"></div>
                <dxe:ASPxButton ID="btnExecOK" runat="server" Text="OK" ClientSideEvents-Click="Exec_OK" />
                <dxe:ASPxButton ID="btnExecCancel" runat="server" Text="Cancel" ClientSideEvents-Click="function() { cPopup_ExecQuery.Hide(); }" />
            </dxpc:PopupControlContentControl>
        </dxpc:ASPxPopupControl>
        <dxpc:ASPxPopupControl ID="Popup_Find" runat="server" ClientInstanceName="cPopup_Find" HeaderText="Find a saved value">
            <dxpc:PopupControlContentControl ID="PopupControlContentControl3" runat="server">
                <asp:TextBox ID="txtFindAjaxList" runat="server" onkeyup="FindList()" autocomplete="off" />
                <div id="divFound"></div>
                <dxe:ASPxButton ID="btnDone" runat="server" Text="Done" ClientSideEvents-Click="FindDone" />
                <dxe:ASPxButton ID="btnCancel" runat="server" Text="Cancel" ClientSideEvents-Click="function() { cPopup_Find.Hide(); }" />
            </dxpc:PopupControlContentControl>
        </dxpc:ASPxPopupControl>
        <dxpc:ASPxPopupControl ID="Popup_AddParamValue" runat="server" ClientInstanceName="cPopup_AddParamValue" HeaderText="Parameter values">
            <dxpc:PopupControlContentControl ID="PopupControlContentControl4" runat="server">
                Parameter <select id="ddlAddParam"></select> Text <input type="text" id="txtAddText" /> Value <input type="text" id="txtAddValue" />
                <input type="button" value="Add" onclick="AddValue()" />
                <input type="button" value="Close" onclick="cPopup_AddParamValue.Hide()" />
                <dxwgv:ASPxGridView ID="grid" runat="server" ClientInstanceName="cgrid" KeyFieldName="CustomQueryDetail_Id"
                    OnCustomCallback="grid_CustomCallback" OnRowDeleting="grid_RowDeleting">
                    <Columns>
                        <dxwgv:GridViewDataTextColumn FieldName="CustomQueryDetail_Parameter" Caption="Parameter" />
                        <dxwgv:GridViewDataTextColumn FieldName="CustomQueryDetail_Text" Caption="Text" />
                        <dxwgv:GridViewDataTextColumn FieldName="CustomQueryDetail_Value" Caption="Value" />
                        <dxwgv:GridViewCommandColumn Caption=" " ShowDeleteButton="true" />
                    </Columns>
                </dxwgv:ASPxGridView>
            </dxpc:PopupControlContentControl>
        </dxpc:ASPxPopupControl>
        <div style="display: none">
            <asp:Button ID="btnCSVExport" runat="server" OnClick="btnCSVExport_Click" />
            <asp:Button ID="btnExcelExport" runat="server" OnClick="btnExcelExport_Click" />
            <asp:Button ID="btnPDFExport" runat="server" OnClick="btnPDFExport_Click" />
        </div>
    </form>
</body>
</html>
