<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gActivities" runat="server" datamember="StandardWorkOrder" propertyname="Activities"
	keycolumn="gcKey" canadd="true" canedit="true" candelete="true" showselection="false" pagesize="20" pagerposition="Bottom" caption="Activities">
	<welririx:gridcolumn id="gcActivityCode" runat="server" datafield="Activity.ActivityCode" headertext="Activity" defaultvalue=""></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivityDesc" runat="server" datafield="Activity.Description" headertext="Description" defaultvalue=""></welririx:gridcolumn>
	<welririx:gridcolumn id="gcKey" runat="server" datafield="StandardWorkOrderActivityKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivityDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnFindActivity" runat="server" buttontext="Find Activity" rule="ActivityDefinitionPopupSearch" causesvalidation="false"></welririx:button>
