<%@ Page language="c#" Codebehind="WorkOrderProjectViewer.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderProjectViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order Schedule</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Work Order Schedule</h1>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Back to the search" rule="InitView" causesvalidation="false"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Close" rule="QuitSearch" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:usercontrolcontainer id="SchedViewerContainer" runat="server"></welririx:usercontrolcontainer>
	</form>
</body>
</html>
