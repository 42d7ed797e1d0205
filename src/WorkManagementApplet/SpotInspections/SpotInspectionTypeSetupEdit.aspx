<%@ Page language="c#" Codebehind="SpotInspectionTypeSetupEdit.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.SpotInspectionTypeSetupEdit" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Spot Inspection Type</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Spot Inspection Type</h1>
		<welririx:navigationbar id="nbDetail" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="AddSpotInspectionDetail"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Type" datamember="SpotInspection" visible="true">
			<welririx:editbox id="ebCode" runat="server" propertyname="Code" required="true" isnewline="true"
				labelcaption="Code" labelwidth="120px" width="150px" maxlength="20"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="Description" required="true" isnewline="true"
				labelcaption="Description" labelwidth="120px" width="300px"></welririx:editbox>
			<welririx:editbox id="ebExpires" runat="server" propertyname="ExpireDate" isnewline="true"
				labelcaption="Expires" labelwidth="120px" width="120px"></welririx:editbox>
			<welririx:dropdownbox id="ddlFormatType" runat="server" propertyname="FormatType" isnewline="true"
				labelcaption="Format" labelwidth="120px" objectrule="OnSelectFormatType" noautopostback="false">
				<welririx:dropdownitem runat="server" text="Character" value="Character"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Integer" value="Integer"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Decimal" value="Decimal"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Selection" value="Selection"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Date" value="Date"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Time" value="Time"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Text" value="String"></welririx:dropdownitem>
			</welririx:dropdownbox>
		</welririx:groupbox>
		<welririx:groupbox id="Groupbox2" runat="server" caption="Value" datamember="SpotInspection" visible="true">
			<welririx:editbox id="ebLength" runat="server" propertyname="Length" visible="false" isnewline="true"
				labelcaption="Length" labelwidth="120px" width="60px"></welririx:editbox>
			<welririx:editbox id="ebDecimals" runat="server" propertyname="Decimals" visible="false" isnewline="true"
				labelcaption="Decimals" labelwidth="120px" width="60px"></welririx:editbox>
			<welririx:editbox id="ebUOM" runat="server" propertyname="UOM.Code" visible="false" isnewline="true"
				labelcaption="Unit of measure" labelwidth="120px" width="100px"></welririx:editbox>
			<welririx:editbox id="ebMoniker" runat="server" propertyname="Moniker" visible="false" isnewline="true"
				labelcaption="Code component" labelwidth="120px" width="300px"></welririx:editbox>
		</welririx:groupbox>
	</form>
</body>
</html>
