<%@ Page language="c#" Codebehind="AddAffectedIndexesPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.AddAffectedIndexesPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Affected Index</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Affected Index</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Affected Index" visible="true">
			<welririx:dropdownbox id="ddbCompType" runat="server" visible="true" objectrule="OnCompTypeChange"
				isnewline="true" labelcaption="Asset Type" labelwidth="120px"></welririx:dropdownbox>
			<welririx:editbox id="ebIndex" runat="server" visible="true" required="false" objectrule="OnIndexPopup" haspopupbutton="true"
				isnewline="true" labelcaption="Inspection Index" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebFormular" runat="server" visible="true" required="false" objectrule="OnFormularPopup" haspopupbutton="true"
				isnewline="true" labelcaption="Formula" labelwidth="120px" width="250px"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="OnSave"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Close" rule="OnClose" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
