<%@ Page language="c#" Codebehind="CreateGroupProject.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupProject" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Group Project</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Group Project</h1>
		<welririx:groupbox id="GroupBox3" runat="server" caption="Group Project" datamember="GroupProject" visible="true">
			<welririx:editbox id="ebProjectDescription" runat="server" visible="true" propertyname="ProjectDescription" required="true"
				isnewline="true" labelcaption="Description" labelwidth="100px" width="300px" columns="60"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox4" runat="server" caption="Work Orders" visible="true">
			<welririx:grid id="gridActivitiesAndAssets" runat="server" visible="true" datamember="GroupWorkOrders"
				keycolumn="gcRowKey" canadd="false" candelete="true" ondeleteruleid="RemoveActivityAssetRule" canedit="false" showselection="true" multiselect="true"
				pagesize="15" pagerposition="Bottom" caption="Work Orders">
				<welririx:gridcolumn id="gcWorkOrderNumber" runat="server" datafield="WorkOrderNumber" headertext="Work Order #"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcActivity" runat="server" datafield="Activity#.ActivityCode" headertext="Activity"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcAsset" runat="server" datafield="Asset#.ID" headertext="Asset"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcLocation" runat="server" datafield="Location" headertext="Location"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcRowKey" runat="server" datafield="GroupProject#.GroupProjectKey" columntype="Hidden"></welririx:gridcolumn>
			</welririx:grid>
			<welririx:button id="btnAddActivities" runat="server" buttontext="Add Activities and Assets" rule="AddActivitiesAndAssetsRule" causesvalidation="false"></welririx:button>
			<welririx:button id="btnAddExisting" runat="server" buttontext="Add Existing Work Orders" rule="AddExistingWORule" causesvalidation="false"></welririx:button>
			<welririx:button id="btnRemove" runat="server" buttontext="Remove Selected" rule="DeleteSelectedWorkOrders" causesvalidation="false"></welririx:button>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="navNext" runat="server" buttontext="Next" rule="OnNextPage"></welririx:button>
			<welririx:button id="navSave" runat="server" buttontext="Save" rule="OnSaveButton"></welririx:button>
			<welririx:button id="navCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
