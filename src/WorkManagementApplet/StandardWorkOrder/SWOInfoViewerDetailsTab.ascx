<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gDetails" runat="server" datamember="StandardWorkOrder" propertyname="StandardWorkOrderDetails"
	keycolumn="gcKey" canadd="true" canedit="true" candelete="true" showselection="false" pagesize="20" pagerposition="Bottom"
	caption="Work order values (property of the work order and its value)">
	<welririx:gridcolumn id="gcPropertyName" runat="server" datafield="PropertyName" headertext="Property" defaultvalue=""></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPropertyValue" runat="server" datafield="PropertyValue" headertext="Value" defaultvalue=""></welririx:gridcolumn>
	<welririx:gridcolumn id="gcKey" runat="server" datafield="StandardWorkOrderDetailKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDetailDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnSelectProperty" runat="server" buttontext="Select Property" rule="OnSelectSingleProperty" causesvalidation="false"></welririx:button>
<welririx:button id="btnSelectProperties" runat="server" buttontext="Select Properties" rule="OnSelectMultipleProperties" causesvalidation="false"></welririx:button>
<welririx:button id="btnAddDetail" runat="server" buttontext="Save New Value" rule="OnGridRowAdd" causesvalidation="false"></welririx:button>
