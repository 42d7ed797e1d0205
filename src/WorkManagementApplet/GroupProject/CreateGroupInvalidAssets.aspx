<%@ Page language="c#" Codebehind="CreateGroupInvalidAssetsPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupInvalidAssetsPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Group Project</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Group Project: Invalid Assets</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Group Project" datamember="GroupProject" visible="true">
			<welririx:label id="Message1" runat="server" text="Group project #"></welririx:label>
			<welririx:label id="lbGroupProjectKey" runat="server" propertyname="GroupProjectKey"></welririx:label>
			<welririx:label id="Label1" runat="server" propertyname="ProjectDescription" isnewline="true"></welririx:label>
		</welririx:groupbox>
		<welririx:label id="Label2" runat="server" isnewline="true" text="These assets are not valid for the activity of their work order:"></welririx:label>
		<welririx:grid id="gridInvalidAssets" runat="server" visible="true" datamember="InvalidAssets"
			keycolumn="gcKey" canadd="false" candelete="false" canedit="false" pagesize="15" pagerposition="Bottom" caption="Invalid Assets">
			<welririx:gridcolumn id="gcKey" runat="server" datafield="GroupItemKey" columntype="Hidden"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcAsset" runat="server" datafield="Asset#.ID" headertext="Asset"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcAssetType" runat="server" datafield="Asset#.AssetType#.Description" headertext="Asset Type"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:radiobuttonarray id="Choices1" runat="server" isnewline="true" objectrule="OnInvalidAssetChoiceChange">
			<welririx:dropdownitem runat="server" text="Ignore the invalid assets (no work orders for them)" value="1"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Try a different activity" value="2"></welririx:dropdownitem>
		</welririx:radiobuttonarray>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="navPrevious" runat="server" buttontext="Previous" rule="OnPreviousPage" causesvalidation="false"></welririx:button>
			<welririx:button id="navNext" runat="server" buttontext="Next" rule="OnNextPage"></welririx:button>
			<welririx:button id="navCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
