<!DOCTYPE html>
<html><body>icon</body></html>
