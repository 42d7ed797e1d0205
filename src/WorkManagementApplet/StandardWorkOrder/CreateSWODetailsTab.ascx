<%@ Control language="c#" Codebehind="CreateSWODetailsTab.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateSWODetailsTab" %>
<welririx:grid id="gDetails" runat="server" datamember="StandardWorkOrder" propertyname="StandardWorkOrderDetails"
	keycolumn="gcPropertyName" canadd="true" canedit="true" candelete="true" showselection="false"
	ondeleteruleid="OnAfterRowDeleted" bindeditsbefore="OnSaveClick" pagesize="20" pagerposition="Bottom"
	caption="Work order values (property of the work order and its value)">
	<welririx:gridcolumn id="gcPropertyName" runat="server" datafield="PropertyName" headertext="Property" defaultvalue=""></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPropertyValue" runat="server" datafield="PropertyValue" headertext="Value" defaultvalue=""></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDetailDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnSelectProperty" runat="server" buttontext="Select Property" rule="OnSelectSingleProperty" causesvalidation="false"></welririx:button>
<welririx:button id="btnSelectProperties" runat="server" buttontext="Select Properties" rule="OnSelectMultipleProperties" causesvalidation="false"></welririx:button>
