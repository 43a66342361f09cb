<!DOCTYPE html>
<html><body>rectangle</body></html>
