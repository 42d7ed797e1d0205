<%@ Page language="c#" Codebehind="ConditionFormulaPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ConditionFormulaPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Formula</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Formula</h1>
		<welririx:grid id="CalcGrid" runat="server" visible="true" caption="Formulas" keycolumn="intName"
			canadd="false" canedit="false" candelete="true" onafterrowdeleteruleid="OnDeleteCalculation" showselection="true" pagesize="20" pagerposition="Bottom">
			<welririx:gridcolumn id="dispName" runat="server" datafield="dispName" headertext="Formula" zoomrule="EditCalculation" zoomcolumn="dispName"></welririx:gridcolumn>
			<welririx:gridcolumn id="intName" runat="server" datafield="intName" columntype="Hidden"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:button id="button3" runat="server" buttontext="New Formula" rule="CodeNewCalculation" causesvalidation="false"></welririx:button>
		<welririx:button id="button1" runat="server" buttontext="Select" rule="OnNavSelect" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
