<!DOCTYPE html>
<html><body>escape_icon</body></html>
