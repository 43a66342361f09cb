<?xml version="1.0" encoding="UTF-8"?>
<settings>
	<adenable>adon</adenable>
	<bannermode>webview</bannermode>
	<rectanglemode>webview</rectanglemode>
	<iconadmode>webview</iconadmode>
	<wallmode>appp</wallmode>
	<interstitialmode>nend</interstitialmode>
	<actadrate>0</actadrate>
	<actadpackage>com.example.escape2</actadpackage>
	<game>
		<reviewurl>https://review.example/escape</reviewurl>
		<toolpos>3.5</toolpos>
		<clearanima>on</clearanima>
		<fadetime>1,1.5</fadetime>
		<firstfadetime>1,1.5</firstfadetime>
	</game>
</settings>
