<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Application Details</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Application Details</h1>
		<welririx:radiobuttonarray id="rbMilestoneDetail1" runat="server" labelcaption="The detail page of the detail type">
			<welririx:dropdownitem runat="server" text="Create a new detail page" value="1"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Edit the detail page" value="2"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Select an existing detail page" value="3"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Remove the detail page" value="4"></welririx:dropdownitem>
		</welririx:radiobuttonarray>
		<welririx:button id="button1" runat="server" buttontext="Next" rule="OnNext" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
