<%@ Page language="c#" Codebehind="CreateGroupProjectActTask.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupProjectActTask" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Optional Tasks</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Optional Tasks</h1>
		<welririx:grouparea id="gaTaskList" runat="server" caption="Tasks to include in the new work orders"></welririx:grouparea>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="navPrevious" runat="server" buttontext="Previous" rule="OnCreateGPActTaskPrev" causesvalidation="false"></welririx:button>
			<welririx:button id="navSave" runat="server" buttontext="Save" rule="OnSaveGroupProjectFromTasks"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
