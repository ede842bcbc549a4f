// Sample of the server's page script for German sites.
function GetLanguage() { return 1031; }
