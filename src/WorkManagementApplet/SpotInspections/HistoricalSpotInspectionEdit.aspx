<%@ Page language="c#" Codebehind="HistoricalSpotInspectionEdit.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.HistoricalSpotInspectionEdit" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Spot Inspection</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Spot Inspection</h1>
		<welririx:groupbox id="gbHistorySpot" runat="server" caption="Spot Inspection" datamember="HistSpotInspection" visible="true">
			<welririx:editbox id="ebCode" runat="server" propertyname="#Code.Code" required="true"
				isnewline="true" labelcaption="Code" labelwidth="120px" objectrule="OnSpotInspectionDetailPopup" haspopupbutton="true"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="#Code.Description" readonly="true"
				isnewline="true" labelcaption="Description" labelwidth="120px" columns="40"></welririx:editbox>
			<welririx:usercontrolcontainer id="informationContainer" runat="server"></welririx:usercontrolcontainer>
		</welririx:groupbox>
		<welririx:navigationbar id="nbHistorySpot" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="OnSave"></welririx:button>
			<welririx:button id="btnSaveClose" runat="server" buttontext="Save and Close" rule="OnSaveClose"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
