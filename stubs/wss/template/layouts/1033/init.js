// Sample of the server's page script for English sites.
function GetLanguage() { return 1033; }
