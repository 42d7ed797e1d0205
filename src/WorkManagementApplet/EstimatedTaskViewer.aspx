<%@ Page language="c#" Codebehind="EstimatedTaskViewer.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.EstimatedTaskViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Estimated Task</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Planned Task <welririx:label id="lblTaskCode" runat="server" datamember="EstimatedTask" propertyname="TaskCode"></welririx:label></h1>
		<welririx:groupbox id="gbCreateTaskDefinition" runat="server" caption="Task" datamember="EstimatedTask" visible="true">
			<welririx:editbox id="ebTaskCode" runat="server" propertyname="TaskCode" required="true" isnewline="true"
				labelcaption="Task Code" labelwidth="120px" objectrule="TaskDefinitionPopupSearch"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="TaskDescription" isnewline="true"
				labelcaption="Description" labelwidth="120px" columns="50"></welririx:editbox>
			<welririx:editbox id="ebProbabilityOfUse" runat="server" isnewline="true" labelcaption="Probability of Use (%)" labelwidth="120px"
				editboxmode="Numeric"></welririx:editbox>
			<welririx:checkbox id="chkBoxFixedCost" runat="server" propertyname="IsFixedCost" noautopostback="true" isnewline="true"
				labelcaption="Fixed Cost" labelwidth="120px"></welririx:checkbox>
			<welririx:editbox id="ebDueDays" runat="server" propertyname="StandardCompletionDays" isnewline="true"
				labelcaption="Due (days, hours, minutes)" labelwidth="120px" width="60px" editboxmode="Numeric"></welririx:editbox>
			<welririx:editbox id="ebDueHours" runat="server" propertyname="StandardCompletionHours" width="60px" editboxmode="Numeric"></welririx:editbox>
			<welririx:editbox id="ebDueMinutes" runat="server" propertyname="StandardCompletionMinutes" width="60px" editboxmode="Numeric"></welririx:editbox>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Save" predefinedtype="Accept" rule="CreateTaskSaveRule"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Close" rule="OnTaskClose" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:tabpane id="tpnTaskInfo" runat="server" datamember="EstimatedTask">
			<welririx:tabpage id="tpgComments" runat="server" title="Comments" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgLabors" runat="server" title="Labor" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgMaterial" runat="server" title="Materials" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgTools" runat="server" title="Tools" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgVehicles" runat="server" title="Vehicles" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgPlantEquipments" runat="server" title="Plant Equipment" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgFleetEquipments" runat="server" title="Fleet Equipment" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgContractors" runat="server" title="Contractors" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgExtraItems" runat="server" title="Extra Items" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgCompletionInfo" runat="server" title="Completion" method="SwapTabPaneRule"></welririx:tabpage>
		</welririx:tabpane>
	</form>
</body>
</html>
