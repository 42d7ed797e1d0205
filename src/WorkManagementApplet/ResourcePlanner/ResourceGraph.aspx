<%@ Page language="c#" Codebehind="ResourceGraph.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ResourceGraph" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Resource Graph</title></head>
<body>
	<form id="form1" runat="server">
		<h1>Resource Graph</h1>
		<div style="position:relative;z-index:10"><welririx:button id="button1" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button></div>
		<welririx:label id="lblTitle" runat="server" isnewline="true"></welririx:label>
		<welririx:groupbox id="gbCharts" runat="server" caption="Resources"></welririx:groupbox>
	</form>
</body>
</html>
