<%@ Page language="c#" Codebehind="MilestonePopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.MilestonePopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Milestone Popup</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Milestones</h1>
		<welririx:grid id="ActivityMilestonesGrid1" runat="server" visible="true" datamember="MilestoneCollection" caption="Milestones"
			keycolumn="gcMilestoneKey" canadd="false" canedit="false" candelete="false" showselection="true" pagesize="20" pagerposition="Bottom">
			<welririx:gridcolumn id="gcCode" runat="server" datafield="Code" sortfield="Code" headertext="Milestone"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcMilestoneKey" runat="server" datafield="MilestoneKey" columntype="Hidden"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="SelectMStoneFromPopup" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
