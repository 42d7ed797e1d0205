<%@ Page language="c#" Codebehind="SpotInspectionTypeFilterPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.SpotInspectionTypeFilterPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Select a Spot Inspection Type</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Select a Spot Inspection Type</h1>
		<welririx:editbox id="ebCode" runat="server" isnewline="true" labelcaption="Code" labelwidth="100px" width="150px"></welririx:editbox>
		<welririx:editbox id="ebDesc" runat="server" isnewline="true" labelcaption="Description" labelwidth="100px" width="250px"></welririx:editbox>
		<welririx:checkbox id="cbEffectiveOnly" runat="server" checked="true" isnewline="true" labelcaption="Effective only" labelwidth="100px"></welririx:checkbox>
		<welririx:navigationbar id="navSpotCodeFilter" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Search" rule="OnSearch" causesvalidation="false"></welririx:button>
			<welririx:button id="btnSpacer" runat="server" buttontext="Clear" rule="OnClear" causesvalidation="false"></welririx:button>
			<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="OnSelect" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:grid id="gFilterCodePopup" runat="server" visible="true" datamember="SpotInspectionTypes"
			keycolumn="gcCode" canadd="false" candelete="false" canedit="false" showselection="true" onselectruleid="OnSelect"
			pagesize="15" pagerposition="Bottom" caption="Spot Inspection Types">
			<welririx:gridcolumn id="gcSelect" runat="server" headertext="" columntype="SelectButton"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcCode" runat="server" datafield="Code" sortfield="Code" headertext="Code"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcFormatType" runat="server" datafield="FormatType" headertext="Format"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcExpireDate" runat="server" datafield="ExpireDate" headertext="Expires" datatype="Date"></welririx:gridcolumn>
		</welririx:grid>
	</form>
</body>
</html>
