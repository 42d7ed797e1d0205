<%@ Control language="c#" Codebehind="ContractorPopup.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ContractorPopup" %>
<div class="content">
<h1>Select Contractor</h1>
<welririx:navigationbar id="NavigationBar1" runat="server">
	<welririx:button id="button1" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="OnSelect" causesvalidation="false"></welririx:button>
	<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="QuitSearch" causesvalidation="false"></welririx:button>
</welririx:navigationbar>
<welririx:groupbox id="GroupBox1" runat="server" caption="Search">
	<welririx:editbox id="SearchEdit_ebContractorId" runat="server" propertyname="ContractorId" isnewline="true" labelcaption="Contractor" labelwidth="120px" width="200px"></welririx:editbox>
	<welririx:editbox id="SearchEdit_ebName" runat="server" propertyname="Name" isnewline="true" labelcaption="Name" labelwidth="120px" width="250px"></welririx:editbox>
</welririx:groupbox>
<welririx:grid id="gdSearch" runat="server" datamember="ContactIdentityCollection" keycolumn="gcIdentityKey" canadd="false" candelete="false" canedit="false"
	showselection="true" pagesize="15" pagerposition="Bottom" caption="Contractors">
	<welririx:gridcolumn id="gcIdentityKey" runat="server" datafield="IdentityKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcContractorId" runat="server" datafield="ContractorId" sortfield="ContractorId" headertext="Contractor"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcName" runat="server" datafield="Name" sortfield="Name" headertext="Name"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="ContractorRate" headertext="Rate"></welririx:gridcolumn>
</welririx:grid>
</div>
