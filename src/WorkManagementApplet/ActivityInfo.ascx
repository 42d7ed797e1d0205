<%@ Control language="c#" Codebehind="ActivityInfo.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.ActivityInfo" TargetSchema="http://schemas.microsoft.com/intellisense/ie5"%>
<div class="content">
<welririx:editbox id="ebActivityCode" runat="server" deferinit="true" visible="true" propertyname="ActivityCode"
	required="true" labelwidth="100px" datafiletype="Activity" isnewline="true" labelcaption="Activity Code"
	label="Label" maxlength="10"></welririx:editbox>
<welririx:editbox id="ebDescription" runat="server" deferinit="true" visible="true" propertyname="Description"
	required="true" labelwidth="100px" datafiletype="Activity" isnewline="true" labelcaption="Description"
	width="250px" label="Label" columns="50"></welririx:editbox>
<welririx:groupbox id="GroupBox1" runat="server" boxposition="Top" toggleAlign="Right" hastoggle="#FFFFFF"
	caption="Task Information" checked="False" collapsible="True" datamember="TaskInfoGrid" visible="true">
	<welririx:grid deferinit="false" visible="true" id="gdTask" enableviewstate="true" runat="server" caption="Grid"
		pagerstylemode="DropDownList" pagerposition="TopAndBottom" pagerrowcount="True" pagerpageindex="True"
		pagerpagecount="True" pagerlinkcount="10" pagesize="10" type="Grid" symbol="TaskInfoGrid" datamember="TaskInfoGrid"
		align="Left" cellspacing="0" sortingmode="Server" cellpadding="0" showlocate="False">
		<gridcolumn width="130px" datafield="Task.TaskCode" sortfield="Task.TaskCode" text="Task Code"></gridcolumn>
		<gridcolumn width="220px" datafield="Description" sortfield="Description" text="Task Description"></gridcolumn>
		<welririx:gridcolumn id="gcExpirationDate" runat="server" columntype="Normal" headertext="Due" DataFormatting="Custom"
			DataFormattingExpression="(({DataItem}>24)?({DataItem}/24):{DataItem})" width="100px" datafield="DueHours"
			sortfield="DueHours"></welririx:gridcolumn>
		<welririx:gridcolumn runat="server" columntype="Custom" DataFormatting="Custom" DataFormattingExpression="(({DataItem}>24)?'Day(s)':'Hr(s)')"
			width="30px" datafield="DueHours" sortfield="DueHours"></welririx:gridcolumn>
		<gridcolumn width="100px" datafield="ProbabilityOfUse" sortfield="ProbabilityOfUse" text="P(of use)" visible="false"></gridcolumn>
		<gridcolumn headertext="" columntype="DetailButton"></gridcolumn>
		<gridcolumn headertext="" columntype="DeleteButton"></gridcolumn>
	</welririx:grid>
</welririx:groupbox>
<welririx:groupbox id="GroupBox3" runat="server" boxposition="Top" toggleAlign="Right" hastoggle="#FFFFFF"
	caption="Page Information" checked="False" collapsible="True" visible="true">
	<welririx:editbox id="ebDetailPage" runat="server" deferinit="true" visible="true" propertyname="DetailPage" required="false"
		isnewline="true" labelcaption="Detail Page" width="250px" label="Label" tooltip="Field will be Read Only in Workbench when this value is set."
		columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox tooltip="Field will be Read Only in Workbench when this value is set." id="GroupBox2"
	runat="server" boxposition="Top" toggleAlign="Right" hastoggle="#FFFFFF" caption="System Control"
	checked="False" collapsible="True" visible="true">
	<welririx:editbox id="ebExpireDate" runat="server" deferinit="true" visible="true" propertyname="ExpireDate"
		required="false" IsNewLine="true" width="225px" label="Label" labelcaption="Expiration Date" DataFieldType="Date"
		CanClear="True" DatePicker="True" ObjectRule="expdt" displaydatetimeformat="dd/MM/yyyy"></welririx:editbox>
	<welririx:editbox id="ebDueDays" runat="server" deferinit="true" visible="true" propertyname="DueByDays"
		required="false" labelwidth="100px" datafiletype="Unsigned" isnewline="true" labelcaption="Due Time"
		width="95px" label="Label" columns="10" EditBoxMode="Numeric"></welririx:editbox>
	<welririx:editbox id="ebDueHours" runat="server" deferinit="true" visible="true" propertyname="DueByHours"
		required="false" datafiletype="Unsigned" width="65px" label="Label" columns="10" EditBoxMode="Numeric"
		MaximumValue="23"></welririx:editbox>
	&nbsp;<FONT id="Font1" size="1">Day(s) Hour(s)</FONT>
	<welririx:editbox id="ebADPValue" runat="server" deferinit="true" visible="true" propertyname="ADPValue"
		required="false" labelwidth="100px" isnewline="true" labelcaption="ADP Value" width="80px" label="ADP Value"></welririx:editbox>
	<welririx:editbox id="ebADPUOM" runat="server" deferinit="true" visible="true" propertyname="ADPumCode"
		required="false" labelwidth="100px" width="60px" label="ADP UOM" datafield="#PUOM.PUOMCode" MaxLength="4"></welririx:editbox>
	<welririx:checkbox checkValue="1" uncheckValue="0" id="cbOutofService" runat="server" deferinit="true" visible="true"
		propertyname="OutOfServiceFlag" isnewline="true" width="175px" noautopostback="False" labelcaption="Out of Service"
		label="Label"></welririx:checkbox>
	<welririx:checkbox tooltip="SWU Tasks will be flagged in Mobile Workbench when this field is selected."
		checkValue="1" uncheckValue="0" id="cbPotentialServiceRequest" runat="server" deferinit="true"
		visible="true" propertyname="PotentialServiceRequestFlag" isnewline="true" width="175px"
		label="Label" labelcaption="SWU Task"></welririx:checkbox>
	<welririx:label id="Label1" runat="server" deferinit="true" visible="true" propertyname="#ActivityType.Description"
		required="false" labelcaption="Activity Type" label="Label" EditMode="ReadOnly" datafield="#ActivityType.Description"
		width="225px"></welririx:label>
	<welririx:editbox id="ebSWU" runat="server" deferinit="true" visible="true" isnewline="true" labelcaption="Service Code"
		propertyname="ServiceCode" readonly="True" width="225px" label="Label" datafiletype="AlphaNumeric,Auto Format"
		MaxLength="10"></welririx:editbox>
	<welririx:editbox id="ebAPPWO" runat="server" deferinit="true" visible="true" datafiletype="AlphaNumeric,Auto Format"
		isnewline="true" labelcaption="SAP WO Class" propertyname="APPWOClass" readonly="True" width="225px"
		label="Label" MaxLength="4"></welririx:editbox>
	<welririx:editbox id="EditBox3" runat="server" deferinit="true" visible="true" IsNewLine="true" width="100px"
		label="Label" MaxLength="5" ReadOnly="True" PropertyName="BusinessUnit" DataField="#AssignedUnit.Reference"
		LabelCaption="Assigned Unit"></welririx:editbox>
	<welririx:editbox id="EditBox4" runat="server" deferinit="true" visible="true" ReadOnly="True"
		ObjectRule="assigned" PropertyName="AssignedStaff" DataField="#AssignedStaff.PreferredName" width="100px"
		label="Label" MaxLength="30"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox runat="server" id="GroupBox4" Visible="True" HasToggle="#FFFFFF" ToggleAlign="Right"
	caption="Safety Message">
	<welririx:grid runat="server" id="gdSafetyMessage" DeferInit="False" Visible="True" EnableViewState="True"
		PagerStyleMode="DropDownList" PagerPosition="TopAndBottom" PagerRowCount="True" PagerPageIndex="True"
		PagerPageCount="True" PagerLinkCount="10" PageSize="10" Type="Grid" Symbol="SafetyMessagesGrid"
		DataMember="WMActivitySafetyMessage" Align="Left" CellSpacing="0" SortingMode="Server" CellPadding="0"
		ShowLocate="False">
		<gridcolumn width="125px" datafield="#SubRow.Code" sortfield="#SubRow.Code" HeaderText="Safety Code"></gridcolumn>
		<gridcolumn width="275px" datafield="#SubRow.Description" sortfield="#SubRow.Description" HeaderText="Description"></gridcolumn>
		<welririx:gridcolumn id="gcActivityGroup" runat="server" width="125px" datafield="#SubRow.Group"
			sortfield="#SubRow.Group" HeaderText="Safety Group"></welririx:gridcolumn>
	</welririx:grid>
</welririx:groupbox></div>
