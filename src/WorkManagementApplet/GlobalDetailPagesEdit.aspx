<%@ Page language="c#" Codebehind="GlobalDetailPagesEdit.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GlobalDetailPagesEdit" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Detail Page</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Detail Page</h1>
		<welririx:navigationbar id="nbDetail" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="OnSave"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:groupbox id="fieldsGroupBox" runat="server" caption="Detail Page" datamember="DetailPage">
			<welririx:editbox id="ebTitle" runat="server" propertyname="Title" required="true" isnewline="true"
				labelcaption="Title" labelwidth="120px" width="300px"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true"
				labelcaption="Description" labelwidth="120px" width="300px"></welririx:editbox>
			<welririx:editbox id="ebLogTypeCode" runat="server" propertyname="LogType.Code" isnewline="true"
				labelcaption="Log type" labelwidth="120px" width="120px"></welririx:editbox>
			<welririx:editbox id="ClassName" runat="server" propertyname="ClassName" required="true" objectrule="OnDetailPageSetupPopup" isnewline="true"
				labelcaption="Page (user control)" labelwidth="120px" width="400px"></welririx:editbox>
			<welririx:editbox id="ebDisplayFormula" runat="server" isnewline="true" readonly="true" objectrule="OnFormulaPopup"
				labelcaption="Display formula" labelwidth="120px" width="300px"></welririx:editbox>
			<welririx:editbox id="ebDisplayFormulaKey" runat="server" visible="false"></welririx:editbox>
			<welririx:editbox id="ebEffectiveDate" runat="server" propertyname="EffectiveDate" isnewline="true"
				labelcaption="Effective" labelwidth="120px" width="120px"></welririx:editbox>
			<welririx:editbox id="ebExpireDate" runat="server" propertyname="ExpireDate" isnewline="true"
				labelcaption="Expires" labelwidth="120px" width="120px"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="bulkUpdateGroupBox" runat="server" caption="Bulk Update" datamember="DetailPage">
			<welririx:checkbox id="bulkUpdateOnlyCheckBox" runat="server" propertyname="IsBulkUpdatable" isnewline="true"
				labelcaption="Bulk update only" labelwidth="120px"></welririx:checkbox>
			<welririx:editbox id="ebActivityCode" runat="server" propertyname="Activity.ActivityCode" isnewline="true"
				labelcaption="Activity" labelwidth="120px" width="120px"></welririx:editbox>
			<welririx:dropdownbox id="assetTypesDropDown" runat="server" isnewline="true" labelcaption="Asset type" labelwidth="120px"
				objectrule="OnAssetTypesDropDown_SelectChange" noautopostback="false"></welririx:dropdownbox>
			<welririx:editbox id="unitTypeEditBox" runat="server" propertyname="UnitType" isnewline="true"
				labelcaption="Unit type" labelwidth="120px" width="120px"></welririx:editbox>
		</welririx:groupbox>
	</form>
</body>
</html>
