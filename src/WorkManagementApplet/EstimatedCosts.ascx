<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:groupbox id="gbCostSummary" runat="server" caption="Cost Summary" datamember="WorkOrder" visible="true">
	<welririx:label id="lblHeader" runat="server" text="Estimated / Actual / Difference / Linked group" isnewline="true" labelwidth="140px"></welririx:label>
	<welririx:editbox id="ebEstLabor" runat="server" readonly="true" isnewline="true" labelcaption="Labor" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActLabor" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffLabor" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupLabor" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebEstMaterial" runat="server" readonly="true" isnewline="true" labelcaption="Materials" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActMaterial" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffMaterial" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupMaterial" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebEstTools" runat="server" readonly="true" isnewline="true" labelcaption="Tools" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActTools" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffTools" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupTools" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebEstVehicle" runat="server" readonly="true" isnewline="true" labelcaption="Vehicles" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActVehicle" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffVehicle" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupVehicle" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebEstExtraItem" runat="server" readonly="true" isnewline="true" labelcaption="Extra Items" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActExtraItem" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffExtraItem" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupExtraItem" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebEstFleetEquipment" runat="server" readonly="true" isnewline="true" labelcaption="Fleet Equipment" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActFleetEquipment" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffFleetEquipment" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupFleetEquipment" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebEstPlantEquipment" runat="server" readonly="true" isnewline="true" labelcaption="Plant Equipment" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActPlantEquipment" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffPlantEquipment" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupPlantEquipment" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebEstContractor" runat="server" readonly="true" isnewline="true" labelcaption="Contractors" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActContractor" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffContractor" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupContractor" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebEstTotal" runat="server" readonly="true" isnewline="true" labelcaption="Total" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebActTotal" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebDiffTotal" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:editbox id="ebGroupTotal" runat="server" readonly="true" columns="12"></welririx:editbox>
	<welririx:label id="lblSWU" runat="server" text="Standard work units" isnewline="true" visible="false"></welririx:label>
	<welririx:editbox id="ebSWU" runat="server" readonly="true" visible="false" columns="8"></welririx:editbox>
	<welririx:editbox id="ebBaseUnit" runat="server" readonly="true" visible="false" columns="8"></welririx:editbox>
</welririx:groupbox>
