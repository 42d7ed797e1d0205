<%@ Control language="c#" AutoEventWireup="false" %>
<div class="content">
<welririx:groupbox id="gbMilestone" runat="server" caption="Milestone" datamember="Milestone" visible="true">
	<welririx:label id="lbCode" runat="server" visible="true" propertyname="Code" isnewline="true" labelcaption="Milestone Code" labelwidth="120px"></welririx:label>
	<welririx:label id="lbDescription" runat="server" visible="true" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px"></welririx:label>
	<welririx:label id="lbOrder" runat="server" visible="true" propertyname="MilestoneOrder" isnewline="true" labelcaption="Order" labelwidth="120px"></welririx:label>
	<welririx:label id="lbNext" runat="server" visible="true" propertyname="#NextMilestone.Code" isnewline="true" labelcaption="Next Milestone" labelwidth="120px"></welririx:label>
	<welririx:label id="lbFormula" runat="server" visible="true" propertyname="#ProgressionFormula.HandlerDisplayName" isnewline="true" labelcaption="Progression Formula" labelwidth="120px"></welririx:label>
</welririx:groupbox>
</div>
