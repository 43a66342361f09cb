<!DOCTYPE html>
<html><body>footer</body></html>
