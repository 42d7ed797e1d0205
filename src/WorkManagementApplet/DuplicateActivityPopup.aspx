<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Duplicate Activity</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Duplicate Activity</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="New Activity" datamember="ActivityDefinition" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" visible="true" propertyname="ActivityCode" required="true"
				isnewline="true" labelcaption="Activity Code" labelwidth="120px" maxlength="10"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" visible="true" propertyname="Description" required="true"
				isnewline="true" labelcaption="Description" labelwidth="120px" width="250px" columns="50"></welririx:editbox>
			<welririx:dropdownbox id="ddCategory" runat="server" visible="true" noautopostback="true"
				isnewline="true" labelcaption="Category" labelwidth="120px"></welririx:dropdownbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox2" runat="server" caption="Copy" visible="true">
			<welririx:checkbox id="cbAssetTypes" runat="server" visible="true" noautopostback="true" isnewline="true" labelcaption="Asset Types" labelwidth="120px"></welririx:checkbox>
			<welririx:checkbox id="cbTasks" runat="server" visible="true" noautopostback="true" isnewline="true" labelcaption="Tasks" labelwidth="120px"></welririx:checkbox>
			<welririx:checkbox id="cbDetailTypes" runat="server" visible="true" noautopostback="true" isnewline="true" labelcaption="Detail Types" labelwidth="120px"></welririx:checkbox>
			<welririx:checkbox id="cbConstraints" runat="server" visible="true" noautopostback="true" isnewline="true" labelcaption="Constraints" labelwidth="120px"></welririx:checkbox>
			<welririx:checkbox id="cbMilestones" runat="server" visible="true" noautopostback="true" isnewline="true" labelcaption="Milestones" labelwidth="120px"></welririx:checkbox>
			<welririx:checkbox id="cbStatusChecks" runat="server" visible="true" noautopostback="true" isnewline="true" labelcaption="Status Checks" labelwidth="120px"></welririx:checkbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Duplicate" rule="OnDuplicateActivity"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="OnCancelDuplicate" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
