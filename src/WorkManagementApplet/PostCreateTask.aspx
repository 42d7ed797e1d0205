<%@ Page language="c#" Codebehind="PostCreateTask.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.PostCreateTask" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Activity Task</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Activity Task</h1>
		<welririx:label id="lbMessage" runat="server" visible="true" labelcaption="The task" labelwidth="100px"></welririx:label>
		<welririx:subprocessbox id="SummarySubProcessBox" runat="server"></welririx:subprocessbox>
		<welririx:button id="button1" runat="server" buttontext="Finish" rule="DefaultFinishRule" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Edit Task" rule="UpdateTaskofActivity" causesvalidation="false"></welririx:button>
		<welririx:button id="button3" runat="server" buttontext="Create Another Task" rule="RestartProcess" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
