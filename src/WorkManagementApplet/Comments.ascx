<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:htmlcomments id="HTMLComments1" runat="server" propertyname="Comments" isnewline="true"
	labelcaption="Comments" labelwidth="120px"></welririx:htmlcomments>
