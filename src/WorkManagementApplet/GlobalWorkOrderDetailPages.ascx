<%@ Control language="c#" Codebehind="GlobalWorkOrderDetailPages.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GlobalWorkOrderDetailPages" %>
<script runat="server">
	// The global settings applet's add and edit rules take the detail page's moniker, the moniker
	// its display formula is written for, the formula's event and (edit) the selected row's key.
	private const string DetailPageMoniker = "Welririx.WorkManagement.GlobalWODetailPage";
	private const string FormulaMoniker = "Welririx.WorkManagement.WorkOrder";
	private const string FormulaEvent = "Display";

	protected void OnAddClick(object sender, EventArgs e)
	{
		((Welririx.UI.Web.Controls.Page)Page).FireRule("OnAddGlobalDetailPages", DetailPageMoniker, FormulaMoniker, FormulaEvent);
	}

	protected void OnEditClick(object sender, EventArgs e)
	{
		object key = GlobalWorkOrderDetailPagesGrid.State.SelectedKey;
		if (key != null)
		{
			((Welririx.UI.Web.Controls.Page)Page).FireRule("OnEditGlobalDetailPages", DetailPageMoniker, FormulaMoniker, FormulaEvent, key);
		}
	}
</script>
<welririx:grid id="GlobalWorkOrderDetailPagesGrid" runat="server" visible="true" datamember="GlobalWODetailPages"
	keycolumn="gcKey" canadd="false" candelete="false" canedit="false" showselection="true" pagesize="20" pagerposition="Bottom"
	caption="Work Order Detail Pages">
	<welririx:gridcolumn id="gridTitle" runat="server" datafield="Title" sortfield="Title" headertext="Title"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridFormula" runat="server" datafield="DisplayFormula.HandlerDisplayName" headertext="Display formula"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridEffectiveDate" runat="server" datafield="EffectiveDate" sortfield="EffectiveDate" headertext="Effective" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridExpireDate" runat="server" datafield="ExpireDate" sortfield="ExpireDate" headertext="Expires" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridFormulaKey" runat="server" datafield="DisplayFormula.HandlerKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcKey" runat="server" datafield="GlobalWODetailPageKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
<asp:Button id="btnAdd" runat="server" Text="Add" OnClick="OnAddClick" />
<asp:Button id="btnEdit" runat="server" Text="Edit Selected" OnClick="OnEditClick" />
