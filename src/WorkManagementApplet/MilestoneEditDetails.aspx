<%@ Page language="c#" Codebehind="MilestoneEditDetails.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.MilestoneEditDetails" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Activity Detail</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Activity Detail</h1>
		<welririx:groupbox id="Groupbox2" runat="server" caption="Detail Type" datamember="ActivityDetailType" visible="true">
			<welririx:editbox id="ebDescription" runat="server" visible="true" propertyname="Description" required="true"
				isnewline="true" labelcaption="Description" labelwidth="120px" width="250px" columns="50"></welririx:editbox>
			<welririx:editbox id="ebOrderNo" runat="server" visible="true" propertyname="DisplayOrder" required="false"
				isnewline="true" labelcaption="Display Order" labelwidth="120px" width="60px" editboxmode="Numeric"></welririx:editbox>
			<welririx:editbox id="ClassName" runat="server" visible="true" propertyname="ClassName" required="false"
				isnewline="true" labelcaption="Detail Page" labelwidth="120px" width="250px"></welririx:editbox>
			<welririx:button id="bSelectPage" runat="server" buttontext="Detail Page..." rule="OnPage" causesvalidation="false"></welririx:button>
			<welririx:editbox id="ebEffectiveDate" runat="server" visible="true" propertyname="EffectiveDate" required="false"
				isnewline="true" labelcaption="Effective Date" labelwidth="120px" datafieldtype="Date"></welririx:editbox>
			<welririx:editbox id="ebExpireDate" runat="server" visible="true" propertyname="ExpireDate" required="false"
				isnewline="true" labelcaption="Expiration Date" labelwidth="120px" datafieldtype="Date"></welririx:editbox>
			<welririx:editbox id="ebConditionFormula" runat="server" visible="true" propertyname="#AddOnConditionFormula.HandlerDisplayName" required="false"
				isnewline="true" labelcaption="Condition Formula" labelwidth="120px" width="250px" readonly="true"></welririx:editbox>
			<welririx:button id="bFormula" runat="server" buttontext="Formula..." rule="OnDetailConditionFormulaPopup" causesvalidation="false"></welririx:button>
		</welririx:groupbox>
		<welririx:tabpane id="tpnTaskInfo" runat="server" datamember="ActivityDetailType"></welririx:tabpane>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="OnSaveDetailType"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
