<%@ Page language="c#" Codebehind="MilestoneDetailsPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.MilestoneDetailsPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Milestone Detail Types</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Milestone Detail Types</h1>
		<welririx:grid id="DetailTypeGrid" runat="server" keycolumn="intName" canadd="false" canedit="false" candelete="false"
			showselection="true" ondoubleclickruleid="OnGridSelect" pagesize="15" pagerposition="Bottom" caption="Detail types">
			<welririx:gridcolumn id="intName" runat="server" datafield="ActivityDetailType.ActivityDetailTypeKey" columntype="Hidden"></welririx:gridcolumn>
			<welririx:gridcolumn id="gridColumn1" runat="server" datafield="ActivityDetailType.Description" headertext="Description"></welririx:gridcolumn>
			<welririx:gridcolumn id="gridColumn2" runat="server" datafield="ActivityDetailType.AddOnConditionFormula.HandlerDisplayName" headertext="Formula"></welririx:gridcolumn>
			<welririx:gridcolumn id="gridColumn3" runat="server" datafield="ActivityDetailType.DisplayOrder" headertext="Order"></welririx:gridcolumn>
			<welririx:gridcolumn id="gridColumn4" runat="server" datafield="ActivityDetailType.ClassName" headertext="Page"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:navigationbar id="PageNavBar" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Select" rule="OnSelect" causesvalidation="false"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
