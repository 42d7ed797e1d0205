<%@ Control language="c#" Codebehind="EstimatedTaskCompletionInfo.aspx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.EstimatedTaskCompletionInfo" %>
<welririx:groupbox id="GroupBox1" runat="server" caption="Completion" datamember="EstimatedTask" visible="true">
	<welririx:editbox id="ebCompletedBy" runat="server" propertyname="#CompletedBy.EmployeeID" isnewline="true"
		labelcaption="Completed By" labelwidth="120px" columns="20"></welririx:editbox>
	<welririx:editbox id="ebCompletedDate" runat="server" propertyname="CompletedDate" datafieldtype="DateTime" isnewline="true"
		labelcaption="Completed On" labelwidth="120px" columns="20"></welririx:editbox>
	<welririx:htmlcomments id="HTMLComments1" runat="server" propertyname="CompletedComments" isnewline="true"
		labelcaption="Comments" labelwidth="120px"></welririx:htmlcomments>
</welririx:groupbox>
