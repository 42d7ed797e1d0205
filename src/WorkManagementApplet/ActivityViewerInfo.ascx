<%@ Control language="c#" Codebehind="ActivityViewerInfo.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.ActivityViewerInfo" %>
<div class="content">
<welririx:groupbox id="GroupBox1" runat="server" caption="System Control" datamember="ActivityDefinition" visible="true">
	<welririx:editbox id="ebExpireDate" runat="server" visible="true" propertyname="ExpireDate" required="false"
		isnewline="true" labelcaption="Expiration Date" labelwidth="100px" datafieldtype="Date"></welririx:editbox>
	<welririx:editbox id="ebDueDays" runat="server" visible="true" propertyname="DueByDays" required="false"
		isnewline="true" labelcaption="Due Time (days, hours)" labelwidth="100px" width="60px" editboxmode="Numeric"></welririx:editbox>
	<welririx:editbox id="ebDueHours" runat="server" visible="true" propertyname="DueByHours" required="false"
		width="60px" editboxmode="Numeric" maximumvalue="23"></welririx:editbox>
	<welririx:checkbox id="cbPotentialServiceRequest" runat="server" visible="true" propertyname="PotentialServiceRequest" noautopostback="true"
		isnewline="true" labelcaption="SWU Task" labelwidth="100px"></welririx:checkbox>
	<welririx:checkbox id="cbWorkdaysOnly" runat="server" visible="true" propertyname="WorkdaysOnly" noautopostback="true"
		isnewline="true" labelcaption="Workdays Only" labelwidth="100px"></welririx:checkbox>
	<welririx:checkbox id="cbAllowSpotInspections" runat="server" visible="true" propertyname="AllowSpotInspections" noautopostback="true"
		isnewline="true" labelcaption="Allow Spot Inspections" labelwidth="100px"></welririx:checkbox>
	<welririx:editbox id="ebComments" runat="server" visible="true" propertyname="Comments" required="false"
		isnewline="true" labelcaption="Comments" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
</welririx:groupbox>
</div>
