<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:attachmentsctl id="AttachmentsCtl1" runat="server" datamember="WorkOrder" labelcaption="Attachments"></welririx:attachmentsctl>
<welririx:grid id="gdAttachments" runat="server" datamember="WorkOrder" propertyname="WorkOrderAttachments" keycolumn="gcAttachmentKey"
	canadd="false" canedit="false" candelete="false" pagesize="15">
	<welririx:gridcolumn id="gcFileName" runat="server" datafield="FileName" headertext="File"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAttachmentDescription" runat="server" datafield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAttachmentKey" runat="server" datafield="AttachmentKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
