<!DOCTYPE html>
<html><body>adview</body></html>
