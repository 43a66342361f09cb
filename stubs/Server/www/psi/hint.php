<!DOCTYPE html>
<html><body>hint</body></html>
