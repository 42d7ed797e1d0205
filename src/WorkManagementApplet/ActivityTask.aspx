<%@ Page language="c#" Codebehind="ActivityTask.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActivityTask" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Activity Task</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Activity Task</h1>
		<welririx:groupbox id="gbCreateTaskDefinition" runat="server" caption="Task" datamember="TaskDefinition" visible="true">
			<welririx:editbox id="ebTaskCode" runat="server" visible="true" propertyname="TaskCode" required="true"
				isnewline="true" labelcaption="Task Code" labelwidth="120px" maxlength="10"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" visible="true" propertyname="Description" required="true"
				isnewline="true" labelcaption="Description" labelwidth="120px" width="250px" columns="50"></welririx:editbox>
			<welririx:editbox id="ebDueDays" runat="server" visible="true" propertyname="StandardCompletionDays" required="false"
				isnewline="true" labelcaption="Time Limit (d, h, m)" labelwidth="120px" width="50px" editboxmode="Numeric"></welririx:editbox>
			<welririx:editbox id="ebDueHours" runat="server" visible="true" propertyname="StandardCompletionHours" required="false"
				width="50px" editboxmode="Numeric" maximumvalue="23"></welririx:editbox>
			<welririx:editbox id="ebDueMinutes" runat="server" visible="true" propertyname="StandardCompletionMinutes" required="false"
				width="50px" editboxmode="Numeric" maximumvalue="59"></welririx:editbox>
			<welririx:editbox id="ebProbabilityOfUse" runat="server" visible="true" required="false"
				isnewline="true" labelcaption="Probability of Use (%)" labelwidth="120px" width="50px" editboxmode="Numeric" maximumvalue="100"></welririx:editbox>
			<welririx:editbox id="ebExpireDate" runat="server" visible="true" propertyname="ExpireDate" required="false"
				isnewline="true" labelcaption="Expiration Date" labelwidth="120px" datafieldtype="Date"></welririx:editbox>
			<welririx:checkbox id="chkBoxFixedCost" runat="server" visible="true" propertyname="IsFixedCost" noautopostback="true"
				isnewline="true" labelcaption="Fixed Cost" labelwidth="120px"></welririx:checkbox>
		</welririx:groupbox>
		<welririx:tabpane id="tpnTaskInfo" runat="server" datamember="TaskDefinition">
			<welririx:tabpage id="tpgComments" runat="server" title="Comments" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgLabors" runat="server" title="Labor" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgMaterial" runat="server" title="Materials" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgTools" runat="server" title="Tools" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgVehicles" runat="server" title="Vehicles" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgExtraItems" runat="server" title="Extra Items" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgContractors" runat="server" title="Contractors" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgPlantEquipments" runat="server" title="Plant Equipment" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgFleetEquipments" runat="server" title="Fleet Equipment" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgSafetyMessages" runat="server" title="Safety Messages" method="SwapTabPaneRule"></welririx:tabpage>
		</welririx:tabpane>
		<welririx:button id="button3" runat="server" buttontext="Copy From A Task" rule="TaskDefinitionPopupSearch" causesvalidation="false"></welririx:button>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="CreateTaskSaveRule"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="OnTaskClose" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
