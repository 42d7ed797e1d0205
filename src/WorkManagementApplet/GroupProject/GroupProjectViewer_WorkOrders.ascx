<%@ Control language="c#" AutoEventWireup="false" %>
<div class="content">
	<welririx:editbox id="ebWorkOrderStatus" runat="server" isnewline="true" objectrule="WorkOrderStatusPopup"
		labelcaption="Status" labelwidth="120px" width="200px"></welririx:editbox>
	<welririx:button id="btnReload" runat="server" buttontext="Apply status" rule="OnReloadWorkOrders" causesvalidation="false"></welririx:button>
	<p>
		<welririx:menucommand id="mcCreate" runat="server" text="Create work order" rule="AddNewWORule"></welririx:menucommand>
		<welririx:menucommand id="mcAddWorkOrders" runat="server" text="Add work orders" rule="OpenWorkOrdersPopup"></welririx:menucommand>
		<welririx:menucommand id="mcAddExisting" runat="server" text="Attach existing work orders" rule="AddExistWORule"></welririx:menucommand>
		<welririx:menucommand id="mcDetach" runat="server" text="Detach selected" rule="DetachWORule"></welririx:menucommand>
		<welririx:menucommand id="mcDelete" runat="server" text="Delete selected" rule="DeleteWORule"></welririx:menucommand>
		<welririx:menucommand id="mcBulkUpdate" runat="server" text="Update selected" rule="UpdateBulkWorkOrders"></welririx:menucommand>
		<welririx:menucommand id="mcSelectAll" runat="server" text="Select all" rule="SelectAllRows"></welririx:menucommand>
	</p>
	<p>
		<welririx:menucommand id="mcDistributeByCount" runat="server" text="Distribute costs by count" rule="DistributeCostWOByCountRule"></welririx:menucommand>
		<welririx:menucommand id="mcDistributeByLength" runat="server" text="Distribute costs by length" rule="DistributeCostWOByLengthRule"></welririx:menucommand>
		<welririx:menucommand id="mcDistributeByArea" runat="server" text="Distribute costs by area" rule="DistributeCostWOByAreaRule"></welririx:menucommand>
	</p>
	<welririx:grid id="gdSearch" runat="server" visible="true" datamember="WorkOrders"
		keycolumn="gcWorkOrderKey" canadd="false" candelete="false" canedit="false" showselection="true" multiselect="true"
		pagesize="15" pagerposition="Bottom" caption="Work Orders">
		<welririx:gridcolumn id="gcWorkOrderKey" runat="server" datafield="WorkOrderNumber" sortfield="WorkOrderNumber" headertext="Work Order #"
			zoom="Welririx.WorkManagement.WorkOrderViewerApplet" zoomcolumn="gcWorkOrderKey"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcActivity" runat="server" datafield="Activity#.ActivityCode" headertext="Activity"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcLocation" runat="server" datafield="Location" headertext="Location"></welririx:gridcolumn>
	</welririx:grid>
</div>
