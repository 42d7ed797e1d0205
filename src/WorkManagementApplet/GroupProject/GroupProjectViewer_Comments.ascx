<%@ Control language="c#" AutoEventWireup="false" %>
<div class="content">
	<welririx:htmlcomments id="HTMLComments1" runat="server" datamember="GroupProject" propertyname="Comments" isnewline="true"
		labelcaption="Comments" labelwidth="120px"></welririx:htmlcomments>
</div>
