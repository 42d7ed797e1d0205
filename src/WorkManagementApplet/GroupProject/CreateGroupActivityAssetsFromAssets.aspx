<%@ Page language="c#" Codebehind="CreateGroupActivityAssetsFromAssets.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupActivityAssetsFromAssets" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Group Project</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Group Project from Assets</h1>
		<welririx:groupbox id="gbGroupProject" runat="server" caption="Group Project" datamember="GroupProject" visible="true">
			<welririx:editbox id="ebProjectDescription" runat="server" propertyname="ProjectDescription" required="true"
				isnewline="true" labelcaption="Description" labelwidth="140px" columns="60"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox3" runat="server" caption="Activity" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" propertyname="Activity.ActivityCode" required="true" objectrule="ActivityDefinitionPopupSearch"
				isnewline="true" labelcaption="Activity" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebActivityDescription" runat="server" propertyname="Activity.Description" readonly="true" columns="40"></welririx:editbox>
			<welririx:editbox id="ebMilestone" runat="server" propertyname="Milestone.Code"
				isnewline="true" labelcaption="Milestone" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebStandardWorkOrder" runat="server" objectrule="OnStandardWorkOrderPopup"
				isnewline="true" labelcaption="Standard Work Order" labelwidth="140px" columns="30"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox4" runat="server" caption="Assets (one work order for each asset valid for the activity)" visible="true">
			<welririx:grid id="gridGroupAssets" runat="server" visible="true" datamember="SelectedAssets"
				keycolumn="gcKey" canadd="false" candelete="false" canedit="false" showselection="false"
				pagesize="15" pagerposition="Bottom" caption="Assets">
				<welririx:gridcolumn id="gcKey" runat="server" datafield="GroupItemKey" columntype="Hidden"></welririx:gridcolumn>
				<welririx:gridcolumn id="gridColumn1" runat="server" datafield="Asset#.ID" headertext="Asset"></welririx:gridcolumn>
				<welririx:gridcolumn id="gridColumn2" runat="server" datafield="Asset#.AssetType#.Description" headertext="Asset Type"></welririx:gridcolumn>
			</welririx:grid>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="navSave" runat="server" buttontext="Save" rule="OnSelectActivityAndAssetsFromAssets"></welririx:button>
			<welririx:button id="navCancel" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
