<%@ Page language="c#" Codebehind="ResourceGraph.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ResourceGraph" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Resource Graph</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Resource Graph</h1>
		<welririx:label id="lblTitle" runat="server" isnewline="true"></welririx:label>
		<welririx:groupbox id="gbCharts" runat="server" caption="Resources"></welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
