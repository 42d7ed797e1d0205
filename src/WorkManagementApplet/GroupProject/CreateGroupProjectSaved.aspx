<%@ Page language="c#" Codebehind="CreateGroupProjectSavedPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupProjectSavedPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Group Project Saved</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Group Project Saved</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Group Project" datamember="GroupProject" visible="true">
			<welririx:label id="Message1" runat="server" text="The group project was saved. Group project #"></welririx:label>
			<welririx:label id="lbGroupProjectKey" runat="server" propertyname="GroupProjectKey"></welririx:label>
			<welririx:label id="Label1" runat="server" propertyname="ProjectDescription" isnewline="true"></welririx:label>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Open Group Project" rule="OpenInfoviewer" causesvalidation="false"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Close" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
