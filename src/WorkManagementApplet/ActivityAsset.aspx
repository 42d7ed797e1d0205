<%@ Page language="c#" Codebehind="ActivityAsset.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActivityAsset" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Supported Asset Type</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Supported Asset Type</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Asset Type" datamember="ActivityAssetType" visible="true">
			<welririx:dropdownbox id="ddbCompType" runat="server" visible="true" objectrule="OnCompTypeChange"
				isnewline="true" labelcaption="Asset Type" labelwidth="120px"></welririx:dropdownbox>
			<welririx:editbox id="ebUnitType" runat="server" visible="true" required="false" objectrule="OnUnitTypePopup" haspopupbutton="true"
				isnewline="true" labelcaption="Unit Type" labelwidth="120px"></welririx:editbox>
			<welririx:dropdownbox id="ddbFeatureType" runat="server" visible="true" objectrule="OnFeatureTypeChange"
				isnewline="true" labelcaption="Feature Type" labelwidth="120px">
				<welririx:dropdownitem runat="server" text="Element" value="2"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Lane" value="3"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Marking" value="4"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:editbox id="ebAssetFeature" runat="server" visible="true" required="false" objectrule="OnFeatureTypePopeupSelect" haspopupbutton="true"
				isnewline="true" labelcaption="Feature" labelwidth="120px"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="AddAssetToActivitySaveRule"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Close" rule="OnSupportingAssetClose" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
