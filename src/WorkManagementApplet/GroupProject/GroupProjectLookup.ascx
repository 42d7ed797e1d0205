<%@ Control language="c#" Codebehind="LookupGroupProjectsControl.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.LookupGroupProjectsControl" %>
<div class="content">
<h1>Group Projects</h1>
<welririx:navigationbar id="NavigationBar1" runat="server">
	<welririx:button id="btnSearch" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:button id="btnEdit" runat="server" buttontext="Edit" rule="EditGPrule" causesvalidation="false"></welririx:button>
	<welririx:button id="btnDelete" runat="server" buttontext="Delete Selected" rule="DeleteGroupProjectsRule" causesvalidation="false"></welririx:button>
</welririx:navigationbar>
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true" datamember="GroupProjectColl">
	<welririx:editbox id="SearchEdit_ebGroupProjectKey" runat="server" propertyname="GroupProjectKey" datafieldtype="Integer"
		isnewline="true" labelcaption="Group Project #" labelwidth="120px" width="120px"></welririx:editbox>
	<welririx:editbox id="ebDescription" runat="server" propertyname="ProjectDescription"
		isnewline="true" labelcaption="Description" labelwidth="120px" width="250px"></welririx:editbox>
	<welririx:grid id="Grid1" runat="server" visible="true" datamember="GroupProjectColl"
		keycolumn="gcProjectKey" canadd="false" candelete="false" canedit="false" showselection="true" pagesize="15"
		pagerposition="Bottom" caption="Group Projects">
		<welririx:gridcolumn id="gcProjectKey" runat="server" datafield="GroupProjectKey" sortfield="GroupProjectKey" headertext="Group Project #"
			zoom="Welririx.WorkManagement.GroupProjectViewerApplet" zoomcolumn="gcProjectKey"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="ProjectDescription" sortfield="ProjectDescription" headertext="Description"></welririx:gridcolumn>
	</welririx:grid>
</welririx:searchgridlayout>
</div>
