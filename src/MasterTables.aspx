<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MasterTables.aspx.cs" Inherits="MasterTables" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Master Tables</title>
    <style>.dxpc { position: fixed; top: 80px; left: 30%; background: #fff; border: 1px solid #888; padding: 8px; } .dxgv td, .dxgv th { padding: 2px 6px; }</style>
    <script type="text/javascript">
        var objects = {
            CDSL: ['Geographical', 'AnnualIncome', 'Nationality', 'Education', 'LegalStatus', 'Language', 'PanExemption', 'CdslOccupation', 'Currency'],
            KRA: ['AddressProof', 'IdentityProof', 'PanExemptCategory', 'IndividualStatus', 'NRIStatusProof', 'NonIndividualStatus', 'Occupation', 'PoliticalConnection', 'MaritalStatus', 'State', 'Country', 'ContactType', 'KRANationality', 'KRAAnnualIncome']
        };
        var extraFields = {
            AnnualIncome: ['From', 'To'], KRAAnnualIncome: ['From', 'To'], ContactType: ['Prefix'],
            Currency: ['Symbol', 'AlphaCode', 'InternationalCode', 'DecimalChar', 'DecimalPlace', 'DecimalPortionName', 'DecimalPortionSymbol', 'AmountDisplayBasis']
        };
        var lastCall = '', lastGridCall = '', lastExistsCall = '', pendingValues = '';
        function $(id) { return document.getElementById(id); }
        function SignOff() { location.href = '/SignIn.axd?ReturnUrl=' + encodeURIComponent(location.pathname); }
        function Height(h, w) { $('divMain').style.minHeight = h + 'px'; }
        function tab() { return $('hdnCommonGridBind').value.split('~')[0]; }
        function obj() { return $('hdnCommonGridBind').value.split('~')[1]; }
        function PageLoad() {
            if ($('hdnCommonGridBind').value.indexOf('~') < 0) $('hdnCommonGridBind').value = 'CDSL~Geographical';
            ShowTab(tab(), obj());
            $('cmbImport').selectedIndex = 0;
        }
        function ShowTab(tabName, objectName) {
            var list = $('ddlObject');
            list.options.length = 0;
            for (var i = 0; i < objects[tabName].length; i++) list.options.add(new Option(objects[tabName][i]));
            list.value = objectName || objects[tabName][0];
            $('divCdslStatic').style.display = tabName == 'CDSL' ? '' : 'none';
            $('divKraStatic').style.display = tabName == 'KRA' ? '' : 'none';
            ChooseObject(tabName);
        }
        function ChooseObject(tabName) {
            var name = $('ddlObject').value;
            $('hdnCommonGridBind').value = tabName + '~' + name;
            $('hdntablename').value = name;
            $('hdnhedeartext').value = tabName == 'CDSL' ? 'Description,CDSLCode' : 'Description,CVLCode,NDMLCode,DOTEXCode';
            var extras = document.querySelectorAll('.extra');
            for (var i = 0; i < extras.length; i++) extras[i].style.display = (extraFields[name] || []).indexOf(extras[i].id.substring(3)) >= 0 ? '' : 'none';
            Reset();
        }
        function Show() { lastCall = 'Show'; cCbpContainer.PerformCallback('ShowCommonMasterGvw~'); }
        function Values() {
            var values = [$('txtDescription').value], extras = extraFields[obj()] || [];
            for (var i = 0; i < extras.length; i++) values.push($('txt' + extras[i]).value);
            return values.join('~');
        }
        function Save() {
            if ($('txtDescription').value.trim() == '') { alert('Please enter the description.'); return; }
            if ($('hdnEditID').value != '') { lastGridCall = 'Update'; cgvwCommon.PerformCallback('UpdateCommon~' + obj() + '~' + Values()); return; }
            Fill(obj(), Values());
        }
        function Fill(name, values) {
            pendingValues = name + '~' + values;
            lastCall = 'Fill';
            cCbpContainer.PerformCallback('Fill~' + pendingValues);
        }
        function FillStatic(name, ids) {
            var values = [];
            for (var i = 0; i < ids.length; i++) values.push($(ids[i]).value);
            if (values[0].trim() == '') { alert('Please enter the description.'); return; }
            Fill(name, values.join('~'));
        }
        function Reset() {
            var inputs = document.querySelectorAll('#divForm input[type=text]');
            for (var i = 0; i < inputs.length; i++) inputs[i].value = '';
            $('hdnEditID').value = '';
        }
        function Container_EndCallback(s) {
            if (lastCall == 'Fill' && s.cpResult) { alert(s.cpResult); Reset(); Show(); }
            else if (lastCall == 'Fill' && s.cpBindGrid) { ExistsInfo(s.cpBindGrid); cPopupExists.Show(); }
        }
        function ExistsInfo(bindGrid) {
            lastExistsCall = 'ExistsInfo';
            cGvExistsInfo.PerformCallback('ExistsInfo~' + bindGrid + '~' + pendingValues.split('~')[0] + '~' + pendingValues.split('~').pop());
        }
        function Exists_Continue() { lastExistsCall = 'Continue'; cGvExistsInfo.PerformCallback('Continue~' + pendingValues); }
        function Exists_CommandButtonClick(s, e) {
            e.processOnServer = false;
            lastExistsCall = 'Delete';
            cGvExistsInfo.PerformCallback('DeleteExistInfo~' + pendingValues.split('~')[0] + '~' + e.key + '~' + pendingValues.split('~')[1]);
        }
        function Exists_EndCallback(s) {
            if (lastExistsCall == 'Continue' && s.cpAfterContinue) { alert(s.cpAfterContinue.split('~')[1]); cPopupExists.Hide(); Reset(); Show(); }
            if (lastExistsCall == 'Delete' && s.cpAfterDelete) {
                var parts = s.cpAfterDelete.split('~');
                alert(parts[1]);
                if (parts[0] == 'DeleteWithBind') ExistsInfo(parts.slice(2).join('~'));
                else cPopupExists.Hide();
                Show();
            }
        }
        function Grid_CommandButtonClick(s, e) {
            e.processOnServer = false;
            if (e.buttonID == 'Edit') { lastGridCall = 'Edit'; s.PerformCallback('Edit~' + e.key); }
            else if (confirm('Delete this row?')) { lastGridCall = 'Delete'; s.PerformCallback('DeleteCommon~' + e.key); }
        }
        function Grid_Filter(arg) { lastGridCall = 'Filter'; cgvwCommon.PerformCallback('CommonGvwFilter~' + arg); }
        function Grid_EndCallback(s) {
            if (lastGridCall == 'Edit' && s.cpEdit) {
                var parts = s.cpEdit.split('~'), extras = extraFields[obj()] || [];
                $('hdnEditID').value = parts[0];
                $('txtDescription').value = parts[5];
                for (var i = 0; i < extras.length; i++) $('txt' + extras[i]).value = parts[6 + i];
                $('spanCodes').innerHTML = parts.slice(1, 5).join(' ');
            }
            if (lastGridCall == 'Update' && s.cpUpdate) { alert(s.cpUpdate == 'Success' ? 'Updated Successfully' : 'Update failed'); if (s.cpUpdate == 'Success') Reset(); }
            if (lastGridCall == 'Delete' && s.cpDelete) alert(s.cpDelete == 'Success' ? 'Deleted Successfully' : 'Delete failed');
            lastGridCall = '';
        }
        function callbackend() { Show(); }
        function ResetSelect(list) { setTimeout(function () { list.selectedIndex = 0; }, 100); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divMain">
            <asp:HiddenField ID="hdnCommonGridBind" runat="server" />
            <asp:HiddenField ID="hdnhedeartext" runat="server" />
            <asp:HiddenField ID="hdnEditID" runat="server" />
            <asp:HiddenField ID="hdntablename" runat="server" />
            <input type="button" id="btnCDSL" value="CDSL" onclick="ShowTab('CDSL');Show();" />
            <input type="button" id="btnKRA" value="KRA" onclick="ShowTab('KRA');Show();" />
            <select id="ddlObject" onchange="ChooseObject(tab());Show();"></select>
            <div id="divForm">
                Description <input type="text" id="txtDescription" />
                <span class="extra" id="divFrom">From <input type="text" id="txtFrom" /></span>
                <span class="extra" id="divTo">To <input type="text" id="txtTo" /></span>
                <span class="extra" id="divPrefix">Prefix <input type="text" id="txtPrefix" /></span>
                <span class="extra" id="divSymbol">Symbol <input type="text" id="txtSymbol" /></span>
                <span class="extra" id="divAlphaCode">Alpha code <input type="text" id="txtAlphaCode" /></span>
                <span class="extra" id="divInternationalCode">International code <input type="text" id="txtInternationalCode" /></span>
                <span class="extra" id="divDecimalChar">Decimal character <input type="text" id="txtDecimalChar" /></span>
                <span class="extra" id="divDecimalPlace">Decimal places <input type="text" id="txtDecimalPlace" /></span>
                <span class="extra" id="divDecimalPortionName">Decimal portion name <input type="text" id="txtDecimalPortionName" /></span>
                <span class="extra" id="divDecimalPortionSymbol">Decimal portion symbol <input type="text" id="txtDecimalPortionSymbol" /></span>
                <span class="extra" id="divAmountDisplayBasis">Amount display basis <input type="text" id="txtAmountDisplayBasis" /></span>
                <span id="spanCodes"></span>
                <input type="button" id="btnSave" value="Save" onclick="Save()" />
                <input type="button" id="btnCancel" value="Cancel" onclick="Reset()" />
                <div id="divCdslStatic">CDSL static data: Description <input type="text" id="txtCdslDescription" /> Field name <input type="text" id="txtCdslFieldName" />
                    Type code <input type="text" id="txtCdslTypeCode" /> Sub type code <input type="text" id="txtCdslSubTypeCode" />
                    <input type="button" value="Add" onclick="FillStatic('CDSLStaticData', ['txtCdslDescription', 'txtCdslFieldName', 'txtCdslTypeCode', 'txtCdslSubTypeCode'])" /></div>
                <div id="divKraStatic">KRA static data: Value <input type="text" id="txtKraValue" /> Type <input type="text" id="txtKraType" /> Type code <input type="text" id="txtKraTypeCode" />
                    Code <input type="text" id="txtKraCode" /> Sub code <input type="text" id="txtKraSubCode" />
                    <select id="ddlKraId"><option value="1">CVL</option><option value="2">NDML</option><option value="3">DOTEX</option></select>
                    <input type="button" value="Add" onclick="FillStatic('KRAStaticData', ['txtKraValue', 'txtKraType', 'txtKraTypeCode', 'txtKraCode', 'txtKraSubCode', 'ddlKraId'])" /></div>
            </div>
            <input type="button" value="Show filter" onclick="Grid_Filter('s')" />
            <input type="button" value="All" onclick="Grid_Filter('All')" />
            <asp:DropDownList ID="cmbExport" runat="server" AutoPostBack="true" onchange="ResetSelect(this)" OnSelectedIndexChanged="cmbExport_SelectedIndexChanged">
                <asp:ListItem Value="">Export</asp:ListItem><asp:ListItem Value="Excel">Excel template</asp:ListItem>
            </asp:DropDownList>
            <asp:FileUpload ID="FileUpload" runat="server" />
            <asp:DropDownList ID="cmbImport" runat="server" EnableViewState="false" AutoPostBack="true" onchange="ResetSelect(this)" OnSelectedIndexChanged="cmbImport_SelectedIndexChanged1">
                <asp:ListItem Value="">Import</asp:ListItem><asp:ListItem Value="Import">Import file</asp:ListItem>
            </asp:DropDownList>
            <dxcp:ASPxCallbackPanel ID="CbpContainer" runat="server" ClientInstanceName="cCbpContainer" OnCallback="CbpContainer_Callback"
                ClientSideEvents-EndCallback="function(s, e) { Container_EndCallback(s); }">
                <dxwgv:ASPxGridView ID="gvwCommon" runat="server" ClientInstanceName="cgvwCommon" KeyFieldName="ID"
                    OnCustomCallback="gvwCommon_CustomCallback" OnHtmlRowCreated="gvwCommon_HtmlRowCreated"
                    ClientSideEvents-CommandButtonClick="Grid_CommandButtonClick" ClientSideEvents-EndCallback="Grid_EndCallback">
                    <Columns>
                        <dxwgv:GridViewDataTextColumn FieldName="ID" Name="KeyID" Visible="false" />
                        <dxwgv:GridViewDataTextColumn FieldName="Description" Name="KeyDescription" Visible="false" />
                        <dxwgv:GridViewDataTextColumn FieldName="ID" Caption="No." Name="No." />
                        <dxwgv:GridViewDataTextColumn FieldName="Description" Caption="Description" Name="Description" />
                        <dxwgv:GridViewCommandColumn Caption=" " ShowEditButton="true" ShowDeleteButton="true" />
                        <dxwgv:GridViewDataTextColumn FieldName="CDSLCode" Caption="CDSL Code" Name="CDSLCode" />
                        <dxwgv:GridViewDataTextColumn FieldName="CVLCode" Caption="CVL Code" Name="CVLCode" />
                        <dxwgv:GridViewDataTextColumn FieldName="NDMLCode" Caption="NDML Code" Name="NDMLCode" />
                        <dxwgv:GridViewDataTextColumn FieldName="DOTEXCode" Caption="DOTEX Code" Name="DOTEXCode" />
                    </Columns>
                </dxwgv:ASPxGridView>
            </dxcp:ASPxCallbackPanel>
            <dxpc:ASPxPopupControl ID="PopupExists" runat="server" ClientInstanceName="cPopupExists" HeaderText="Similar rows exist">
                <dxwgv:ASPxGridView ID="GvExistsInfo" runat="server" ClientInstanceName="cGvExistsInfo" KeyFieldName="KeyValue" OnCustomCallback="GvExistsInfo_CustomCallback"
                    ClientSideEvents-CommandButtonClick="Exists_CommandButtonClick" ClientSideEvents-EndCallback="Exists_EndCallback">
                    <Columns>
                        <dxwgv:GridViewDataTextColumn FieldName="RowID" Caption="No." />
                        <dxwgv:GridViewDataTextColumn FieldName="Description" Caption="Description" />
                        <dxwgv:GridViewCommandColumn Caption=" " ShowDeleteButton="true" />
                    </Columns>
                </dxwgv:ASPxGridView>
                <input type="button" value="Add anyway" onclick="Exists_Continue()" />
                <input type="button" value="Close" onclick="cPopupExists.Hide()" />
            </dxpc:ASPxPopupControl>
        </div>
    </form>
</body>
</html>
