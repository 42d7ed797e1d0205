<%@ Page language="c#" Codebehind="CreateActivityDefinition.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateActivityDefinition" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Activity Information</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Create Activity Information</h1>
		<welririx:groupbox id="gbCreateActivityDefinition" runat="server" caption="Activity" datamember="ActivityDefinition" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" visible="true" propertyname="ActivityCode" required="true"
				isnewline="true" labelcaption="Activity Code" labelwidth="100px" maxlength="10"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" visible="true" propertyname="Description" required="true"
				isnewline="true" labelcaption="Description" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Page Information" datamember="ActivityDefinition" visible="true">
			<welririx:editbox id="ebDetailPage" runat="server" visible="true" propertyname="DetailPage" required="false"
				isnewline="true" labelcaption="Detail Page" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox2" runat="server" caption="System Control" datamember="ActivityDefinition" visible="true">
			<welririx:editbox id="ebExpireDate" runat="server" visible="true" propertyname="ExpireDate" required="false"
				isnewline="true" labelcaption="Expiration Date" labelwidth="100px" datafieldtype="Date"></welririx:editbox>
			<welririx:editbox id="ebDueDays" runat="server" visible="true" propertyname="DueByDays" required="false"
				isnewline="true" labelcaption="Due Time (days, hours)" labelwidth="100px" width="60px" editboxmode="Numeric"></welririx:editbox>
			<welririx:editbox id="ebDueHours" runat="server" visible="true" propertyname="DueByHours" required="false"
				width="60px" editboxmode="Numeric" maximumvalue="23"></welririx:editbox>
			<welririx:checkbox id="cbPotentialServiceRequest" runat="server" visible="true" propertyname="PotentialServiceRequest" noautopostback="true"
				isnewline="true" labelcaption="SWU Task" labelwidth="100px"></welririx:checkbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="CreateActivitySaveRule"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="CreateActivityCloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
