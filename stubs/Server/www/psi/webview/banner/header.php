<!DOCTYPE html>
<html><body>header</body></html>
