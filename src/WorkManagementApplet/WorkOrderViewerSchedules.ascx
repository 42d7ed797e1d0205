<%@ Control language="c#" Codebehind="WorkOrderViewerSchedules.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewerSchedules" %>
<welririx:grid id="gEmpSchedule" runat="server" datamember="EmployeeSchedules" keycolumn="gcKey"
	canadd="true" canedit="false" candelete="true" onaddruleid="OnAddSchedules" onafterrowdeleteruleid="OnDeleteSchedules" pagesize="10" caption="Employees">
	<welririx:gridcolumn id="gridColumn1" runat="server" datafield="Employee#.EmployeeID" headertext="Employee"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcComments" runat="server" datafield="WorkDescription" headertext="Work"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn2" runat="server" datafield="ScheduledStartDateTime" headertext="Start"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn3" runat="server" datafield="ScheduledCompletionDateTime" headertext="Finish"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcKey" runat="server" datafield="ScheduleKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
<welririx:grid id="gFeqSchedule" runat="server" datamember="FleetEqSchedules" keycolumn="gcFeqKey"
	canadd="false" canedit="false" candelete="false" pagesize="10" caption="Fleet Equipment">
	<welririx:gridcolumn id="gcFeqKey" runat="server" datafield="ScheduleKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFeqUnit" runat="server" datafield="FleetEquipment#.UnitDesc" headertext="Equipment"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFeqStart" runat="server" datafield="ScheduledStartDateTime" headertext="Start"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFeqFinish" runat="server" datafield="ScheduledCompletionDateTime" headertext="Finish"></welririx:gridcolumn>
</welririx:grid>
<welririx:grid id="gPeqSchedule" runat="server" datamember="PlantEqSchedules" keycolumn="gcPeqKey"
	canadd="false" canedit="false" candelete="false" pagesize="10" caption="Plant Equipment">
	<welririx:gridcolumn id="gcPeqKey" runat="server" datafield="ScheduleKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPeqUnit" runat="server" datafield="PlantEquipment#.UnitDesc" headertext="Equipment"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPeqStart" runat="server" datafield="ScheduledStartDateTime" headertext="Start"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPeqFinish" runat="server" datafield="ScheduledCompletionDateTime" headertext="Finish"></welririx:gridcolumn>
</welririx:grid>
<welririx:grid id="gVehSchedule" runat="server" datamember="VehicleSchedules" keycolumn="gcVehKey"
	canadd="false" canedit="false" candelete="false" pagesize="10" caption="Vehicles">
	<welririx:gridcolumn id="gcVehKey" runat="server" datafield="ScheduleKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcVehUnit" runat="server" datafield="Vehicle#.UnitDesc" headertext="Vehicle"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcVehStart" runat="server" datafield="ScheduledStartDateTime" headertext="Start"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcVehFinish" runat="server" datafield="ScheduledCompletionDateTime" headertext="Finish"></welririx:gridcolumn>
</welririx:grid>
