<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gridApplications" runat="server" datamember="WorkOrder" propertyname="WorkApplications" keycolumn="gcUseApplicationKey"
	canadd="true" canedit="false" candelete="true" onaddruleid="AddUseApplications" onafterrowdeleteruleid="OnDeleteUseApplication"
	pagesize="15" caption="Applications">
	<welririx:gridcolumn id="gcUseApplicationNumber" runat="server" datafield="#UseApplication.ApplicationNumber" headertext="Application #"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUseApplicationDescription" runat="server" datafield="#UseApplication.Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUseApplicationKey" runat="server" datafield="UseApplication.UseApplicationKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUseApplicationDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnCreateUseApplication" runat="server" buttontext="Create application" rule="CreateUseApplication" causesvalidation="false"></welririx:button>
