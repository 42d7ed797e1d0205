<%@ Page language="c#" Codebehind="MilestoneForm.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.MilestoneForm" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Milestone</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Milestone</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Milestone" datamember="Milestone" visible="true">
			<welririx:editbox id="ebMilestoneCode" runat="server" visible="true" propertyname="Code" required="true"
				isnewline="true" labelcaption="Milestone Code" labelwidth="120px" maxlength="10"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" visible="true" propertyname="Description" required="false"
				isnewline="true" labelcaption="Description" labelwidth="120px" width="250px" columns="50"></welririx:editbox>
			<welririx:editbox id="ebNextMilestone" runat="server" visible="true" propertyname="#NextMilestone.Code" required="false"
				isnewline="true" labelcaption="Next Milestone" labelwidth="120px" objectrule="OnNextMilestonePopup" haspopupbutton="true"></welririx:editbox>
			<welririx:editbox id="ebFormula" runat="server" visible="true" propertyname="#ProgressionFormula.HandlerDisplayName" required="false"
				isnewline="true" labelcaption="Progression Formula" labelwidth="120px" width="250px" readonly="true"></welririx:editbox>
			<welririx:button id="button3" runat="server" buttontext="Formula..." rule="OnMilestoneFormulaPopup" causesvalidation="false"></welririx:button>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="OnSaveMilestoneCode"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="OnCloseMilestoneForm" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
