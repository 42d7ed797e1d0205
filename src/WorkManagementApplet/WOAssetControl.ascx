<%@ Control language="c#" Codebehind="WOAssetControl.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.WOAssetControl" %>
<welririx:assetcontrol id="acAsset" runat="server" propertyname="Asset" labelcaption="Asset"></welririx:assetcontrol>
