<%@ Page language="c#" Codebehind="MilestoneStatusCheck.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.MilestoneStatusCheck" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Status Check</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Status Check</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Status Check" datamember="StatusCheck" visible="true">
			<welririx:editbox id="ebBldgCheckTitle" runat="server" visible="true" propertyname="CheckTitle" required="true"
				isnewline="true" labelcaption="Check Title" labelwidth="120px" width="250px" columns="50"></welririx:editbox>
			<welririx:editbox id="ebFormula" runat="server" visible="true" propertyname="#CheckFormula.HandlerDisplayName" required="false"
				isnewline="true" labelcaption="Condition Formula" labelwidth="120px" width="250px" readonly="true"></welririx:editbox>
			<welririx:button id="btnFormula" runat="server" buttontext="Formula..." rule="OnSCConditionFormulaPopup" causesvalidation="false"></welririx:button>
			<welririx:editbox id="ebComments" runat="server" visible="true" propertyname="Comments" required="false"
				isnewline="true" labelcaption="Comments" labelwidth="120px" width="250px" columns="50"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="OnStatusCheckSave"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="OnStatusCheckClose" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
