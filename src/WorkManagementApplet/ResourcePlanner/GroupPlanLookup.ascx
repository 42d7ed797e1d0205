<%@ Control language="c#" Codebehind="GroupPlanLookup.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GroupPlanLookup" %>
<div class="content">
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:editbox id="ebPlanGroupCode" runat="server" propertyname="Code" isnewline="true" labelcaption="Group Plan Code" labelwidth="120px"></welririx:editbox>
	<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px" width="250px"></welririx:editbox>
	<welririx:button id="button1" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="button2" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:button id="button3" runat="server" buttontext="Delete" rule="DeleteSelectedGroupPlan" causesvalidation="false"></welririx:button>
	<welririx:grid id="gdSearch" runat="server" datamember="PlanGroups" keycolumn="gcPlanGroupKey" canadd="false" candelete="false" canedit="false"
		showselection="true" pagesize="15" pagerposition="Bottom" caption="Group Plans">
		<welririx:gridcolumn id="gcPlanGroupKey" runat="server" datafield="PlanGroupKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcCode" runat="server" datafield="Code" sortfield="Code" headertext="Group Plan Code" zoomrule="OpenPlanGroup" zoomcolumn="gcPlanGroupKey"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	</welririx:grid>
</welririx:searchgridlayout>
</div>
