<%@ Page language="c#" Codebehind="ActivitySpotInspectionEdit.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActivitySpotInspectionEdit" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Activity Spot Inspection</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Activity Spot Inspection</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Spot Inspection" datamember="ActSpotInspection" visible="true">
			<welririx:editbox id="ebCode" runat="server" visible="true" propertyname="#DetailCode.Code" required="true"
				isnewline="true" labelcaption="Code" labelwidth="120px" objectrule="OnSpotInspectionDetailPopup" haspopupbutton="true"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" visible="true" propertyname="#DetailCode.Description" required="false"
				isnewline="true" labelcaption="Description" labelwidth="120px" width="250px" readonly="true"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="btnSave" runat="server" buttontext="Save" rule="AddSpotInspectiontoActivity"></welririx:button>
		<welririx:button id="btnSaveClose" runat="server" buttontext="Save and Close" rule="OnSaveClose"></welririx:button>
		<welririx:button id="btnClose" runat="server" buttontext="Close" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
