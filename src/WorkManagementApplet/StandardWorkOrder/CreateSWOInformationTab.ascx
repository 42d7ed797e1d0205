<%@ Control language="c#" Codebehind="CreateSWOInformationTab.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateSWOInformationTab" %>
<welririx:groupbox id="gbInformation" runat="server" caption="Information" datamember="StandardWorkOrder">
	<welririx:editbox id="ebName" runat="server" propertyname="Name" required="true" isnewline="true"
		labelcaption="Name" labelwidth="120px" width="300px"></welririx:editbox>
	<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true"
		labelcaption="Description" labelwidth="120px" width="400px"></welririx:editbox>
	<welririx:editbox id="ebLinearFrom" runat="server" propertyname="LinearFromFeet" isnewline="true"
		labelcaption="Linear from (ft)" labelwidth="120px" width="100px"></welririx:editbox>
	<welririx:editbox id="ebLinearTo" runat="server" propertyname="LinearToFeet" isnewline="true"
		labelcaption="Linear to (ft)" labelwidth="120px" width="100px"></welririx:editbox>
</welririx:groupbox>
