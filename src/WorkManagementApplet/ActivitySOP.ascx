<%@ Control language="c#" Codebehind="ActivitySOP.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActivitySOP" %>
<welririx:groupbox id="StdOpProcedures" runat="server" caption="Standard Operating Procedures" datamember="ActivityDefinition" visible="true">
	<welririx:htmlcomments id="HTMLComments1" runat="server" datamember="ActivityDefinition" propertyname="StandardOperatingProcedures" isnewline="true"
		labelcaption="Procedures" labelwidth="120px"></welririx:htmlcomments>
</welririx:groupbox>
