<%@ Control language="c#" Codebehind="SOP.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.SOP" %>
<welririx:groupbox id="StdOpProcedures" runat="server" caption="Standard Operating Procedures" datamember="Milestone" visible="true">
	<welririx:htmlcomments id="HTMLComments1" runat="server" datamember="Milestone" propertyname="Comments" readonly="true" isnewline="true"
		labelcaption="Procedures" labelwidth="120px"></welririx:htmlcomments>
	<welririx:button id="btnEditSOP" runat="server" buttontext="Edit" rule="OnEditSOP" causesvalidation="false"></welririx:button>
</welririx:groupbox>
