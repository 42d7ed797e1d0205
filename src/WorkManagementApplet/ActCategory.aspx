<%@ Page language="c#" Codebehind="ActCategory.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActCategory" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Activity Code Category</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Activity Code Category</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Category" datamember="ActivityCategory" visible="true">
			<welririx:editbox id="ebCatName" runat="server" visible="true" propertyname="CategoryName" required="true"
				isnewline="true" labelcaption="Category Name" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="OnSaveCategory"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="CreateActivityCloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
