<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.MyWelririx.EditMyWelririxOpenWorkOrderPrefs" %>
<welririx:groupbox id="gbPrefs" runat="server" caption="My Welririx Open Work Orders">
	<welririx:editbox id="eb_DashboardTitle" runat="server" required="true" isnewline="true" labelcaption="Title" labelwidth="120px"></welririx:editbox>
	<welririx:editbox id="eb_DashboardRefresh" runat="server" isnewline="true" labelcaption="Refresh (minutes)" labelwidth="120px"></welririx:editbox>
	<welririx:label id="BkColorLabel" runat="server" text="Background colour"></welririx:label>
	<welririx:colorselector id="BkColor" runat="server"></welririx:colorselector>
	<welririx:dropdownbox id="ddbViewSetting" runat="server" noautopostback="true" isnewline="true" labelcaption="Show work orders" labelwidth="120px">
		<welririx:dropdownitem runat="server" text="All open" value="All"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Assigned to me" value="Assigned"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Assigned to my employees" value="Supervisor"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Of my responsibilities" value="Responsible"></welririx:dropdownitem>
	</welririx:dropdownbox>
</welririx:groupbox>
