<%@ Page language="c#" Codebehind="AddInspectionPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.AddInspectionPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Add Inspection</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Add Inspection</h1>
		<welririx:label id="Label1" runat="server" text="Choose the asset type, then the inspection type."></welririx:label>
		<welririx:dropdownbox id="ddbAssetType" runat="server" objectrule="OnAssetTypeSelect" isnewline="true" labelcaption="Asset Type" labelwidth="120px"></welririx:dropdownbox>
		<welririx:editbox id="ebAssetType" runat="server" bind="" readonly="true" isnewline="true"></welririx:editbox>
		<welririx:editbox id="ebInspectionType" runat="server" bind="" isnewline="true" labelcaption="Inspection Type" labelwidth="120px"></welririx:editbox>
		<welririx:button id="button3" runat="server" buttontext="Find Inspection Type" rule="InspectionTypePopup" causesvalidation="false"></welririx:button>
		<p>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="SavePlanInspectionType"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</p>
	</form>
</body>
</html>
