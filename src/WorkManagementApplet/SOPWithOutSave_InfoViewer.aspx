<%@ Page language="c#" Codebehind="SOPWithOutSave_InfoViewer.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.SOPWithOutSave_InfoViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Standard Operating Procedures</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Standard Operating Procedures</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Procedures" visible="true">
			<welririx:htmlcomments id="HTMLSOP" runat="server" readonly="true" isnewline="true"></welririx:htmlcomments>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Back to the work order" rule="InitView" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
