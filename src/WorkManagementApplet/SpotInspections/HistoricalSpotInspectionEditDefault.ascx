<%@ Control language="c#" Codebehind="HistoricalSpotInspectionEditDefault.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.HistoricalSpotInspectionEditDefault" %>
<welririx:editbox id="ebValue" runat="server" datamember="HistSpotInspection" propertyname="Value" required="true"
	isnewline="true" labelcaption="Value" labelwidth="120px" columns="20"></welririx:editbox>
<welririx:editbox id="ebUOM" runat="server" datamember="HistSpotInspection" propertyname="#Code.UOM.Code" readonly="true" columns="10"></welririx:editbox>
<welririx:editbox id="ebObserved" runat="server" datamember="HistSpotInspection" propertyname="Observed" datafieldtype="DateTime"
	isnewline="true" labelcaption="Observed" labelwidth="120px" columns="20"></welririx:editbox>
