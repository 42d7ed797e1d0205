<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Create Work Order: Tasks</h1>
		<welririx:groupbox id="gbTasks" runat="server" caption="Tasks to include" visible="true">
			<welririx:grouparea id="gaTaskList" runat="server"></welririx:grouparea>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnPrev" runat="server" buttontext="Previous" rule="OnCreateWorkOrderActTaskPrevClick" causesvalidation="false"></welririx:button>
			<welririx:button id="btnNext" runat="server" buttontext="Next" rule="OnCreateWorkOrderActTaskNextClick"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
