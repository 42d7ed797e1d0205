<%@ Page language="c#" Codebehind="SOP.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.SOP" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Standard Operating Procedures</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Standard Operating Procedures</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Milestone" datamember="Milestone" visible="true">
			<welririx:htmlcomments id="HTMLComments1" runat="server" datamember="Milestone" propertyname="Comments" isnewline="true"
				labelcaption="Procedures" labelwidth="120px"></welririx:htmlcomments>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Save" rule="OnSaveSOP"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
