<%@ Control language="c#" AutoEventWireup="false" %>
<div class="content">
<h1>Link Detail Types</h1>
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:editbox id="ebDescription" runat="server" visible="true" datamember="ActivityDetailTypeCollection" propertyname="Description" required="false"
		isnewline="true" labelcaption="Description" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
	<welririx:button id="btnSearch" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:grid id="gridDetailTypes" runat="server" visible="true" datamember="ActivityDetailTypeCollection" caption="Detail types of the activity"
		keycolumn="gcDetailTypeKey" canadd="false" candelete="false" canedit="false" showselection="true" multiselect="true" pagesize="15" pagerposition="Bottom">
		<welririx:gridcolumn id="gcDetailTypeKey" runat="server" datafield="ActivityDetailType.ActivityDetailTypeKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcOrder" runat="server" datafield="DisplayOrder" sortfield="DisplayOrder" headertext="Order"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcClassName" runat="server" datafield="ClassName" headertext="Page"></welririx:gridcolumn>
	</welririx:grid>
	<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="SelectSearchResult" causesvalidation="false"></welririx:button>
	<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="QuitSearch" causesvalidation="false"></welririx:button>
</welririx:searchgridlayout>
</div>
