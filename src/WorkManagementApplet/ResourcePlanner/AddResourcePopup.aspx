<%@ Page language="c#" Codebehind="AddResourcePopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.AddResourcePopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Add Resource</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Add Resource</h1>
		<welririx:dropdownbox id="ddbCategory" runat="server" noautopostback="true" isnewline="true" labelcaption="Category" labelwidth="120px">
			<welririx:dropdownitem id="dropDownItem1" runat="server" text="Labor" value="L"></welririx:dropdownitem>
			<welririx:dropdownitem id="dropDownItem2" runat="server" text="Vehicle" value="V"></welririx:dropdownitem>
			<welririx:dropdownitem id="dropDownItem3" runat="server" text="Fleet Equipment" value="F"></welririx:dropdownitem>
			<welririx:dropdownitem id="dropDownItem4" runat="server" text="Plant Equipment" value="P"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:editbox id="ebResourceType" runat="server" bind="" isnewline="true" labelcaption="Resource Type" labelwidth="120px"></welririx:editbox>
		<welririx:button id="button3" runat="server" buttontext="Find Type" rule="OnResourceTypePopup" causesvalidation="false"></welririx:button>
		<p>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="SaveResourceType"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</p>
	</form>
</body>
</html>
