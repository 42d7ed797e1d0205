<%@ Page language="c#" Codebehind="CompleteTaskInfo.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CompleteTaskInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Complete Tasks</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Complete Tasks</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Completion" visible="true">
			<welririx:editbox id="ebCompletedBy" runat="server" datamember="EstimatedTask" propertyname="#CompletedBy.EmployeeID"
				isnewline="true" labelcaption="Completed By" labelwidth="120px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebCompletedDate" runat="server" datamember="EstimatedTask" propertyname="CompletedDate" datafieldtype="DateTime" required="true"
				isnewline="true" labelcaption="Completed On" labelwidth="120px" columns="20"></welririx:editbox>
			<welririx:htmlcomments id="HTMLComments1" runat="server" datamember="EstimatedTask" propertyname="CompletedComments" isnewline="true"
				labelcaption="Comments" labelwidth="120px"></welririx:htmlcomments>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="OnSave"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
