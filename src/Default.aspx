<%@ Page Language="C#" %>
<html><body><h1>Welririx Work Management</h1><p>Running on <%= System.Environment.Version %></p></body></html>
