<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:groupbox id="gbAssign" runat="server" caption="Assign" datamember="WorkOrder" visible="true">
	<welririx:editbox id="ebAssignedTo" runat="server" propertyname="AssignedTo.EmployeeID"
		isnewline="true" labelcaption="Assigned To" labelwidth="140px" columns="20"></welririx:editbox>
</welririx:groupbox>
