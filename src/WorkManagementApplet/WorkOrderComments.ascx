<%@ Control language="c#" Codebehind="WorkOrderComments.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.WorkOrderComments" %>
<welririx:groupbox id="GroupBox1" runat="server" caption="Comments" datamember="WorkOrder" visible="true">
	<welririx:htmlcomments id="HTMLWOComments" runat="server" propertyname="Comments" isnewline="true"
		labelcaption="Comments" labelwidth="140px"></welririx:htmlcomments>
</welririx:groupbox>
