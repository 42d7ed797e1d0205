<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<div class="content">
<welririx:editbox id="ebFilter" runat="server" labelcaption="Starts with" isnewline="true" columns="30"></welririx:editbox>
<welririx:button id="btnSearch" runat="server" buttontext="Search" rule="Search" causesvalidation="false"></welririx:button>
<welririx:grid id="gdResults" runat="server" datamember="Results" keycolumn="gcValue" ondoubleclickruleid="OnSelect"
	canadd="false" candelete="false" canedit="false" pagesize="15">
	<welririx:gridcolumn id="gcValue" runat="server" datafield="VALUE" headertext="Value"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="DESCRIPTION" headertext="Description"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnCancel" causesvalidation="false"></welririx:button>
</div>
