<%@ Control language="c#" Codebehind="ResourcePlanLookup.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ResourcePlanLookup" %>
<div class="content">
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:grouparea id="GroupArea1" runat="server" caption="Search Resource Plans">
		<welririx:editbox id="ebPlanCode" runat="server" propertyname="Code" isnewline="true" labelcaption="Plan Code" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px" width="250px"></welririx:editbox>
		<welririx:searchrange id="srPlanDate" runat="server" propertyname="FromDate" isnewline="true" labelcaption="Plan From Date" labelwidth="120px"></welririx:searchrange>
		<welririx:editbox id="ebCommittedDate" runat="server" propertyname="CommittedDate" datafieldtype="Date" isnewline="true" labelcaption="Committed Date" labelwidth="120px"></welririx:editbox>
	</welririx:grouparea>
	<welririx:button id="button1" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="button2" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:button id="button3" runat="server" buttontext="Duplicate" rule="DuplicatePlan" causesvalidation="false"></welririx:button>
	<welririx:button id="button4" runat="server" buttontext="Delete" rule="DeleteSelectedPlan" causesvalidation="false"></welririx:button>
	<welririx:grid id="gdSearch" runat="server" datamember="ResourcePlans" keycolumn="gcPlanKey" canadd="false" candelete="false" canedit="false"
		showselection="true" pagesize="15" pagerposition="Bottom" caption="Resource Plans">
		<welririx:gridcolumn id="gcPlanKey" runat="server" datafield="PlanKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcPlanCode" runat="server" datafield="Code" sortfield="Code" headertext="Plan Code" zoomrule="ZoomRule_GridPlanCode" zoomcolumn="gcPlanKey"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcFromDate" runat="server" datafield="FromDate" sortfield="FromDate" headertext="From" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcToDate" runat="server" datafield="ToDate" sortfield="ToDate" headertext="To" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcCommittedDate" runat="server" datafield="CommittedDate" sortfield="CommittedDate" headertext="Committed" datatype="Date"></welririx:gridcolumn>
	</welririx:grid>
</welririx:searchgridlayout>
</div>
