using UnityEngine;
using Ad.Zucks;

namespace Ad.Zucks
{
    /// <summary>
    /// zucksの相対広告Mono.
    /// </summary>
	public class ZucksAdRelativeBanner : ZucksAdNetworkBanner
    {
        /// <summary>
        /// Zucksの初期化を行う。
        /// </summary>
        /// <param name="data">Data.</param>
        public void Init( AdSettings.Zucks.AdZucksSettings.BannerInfo data )
        {
            string id = string.Empty;

            #if UNITY_ANDROID
            id = data.android;
            #endif
	        this.MediaId = id;

            if( data.Point == AdSettings.Zucks.AdZucksSettings.BannerInfo.PointType.TOP_CENTER )
            {
                // 上中央
                PointMake( new BannerPosition[] { BannerPosition.TOP, BannerPosition.CENTER_HORIZONTAL } );
            }
            else if( data.Point == AdSettings.Zucks.AdZucksSettings.BannerInfo.PointType.CENTER )
            {
                // 中央
                PointMake( new BannerPosition[] { BannerPosition.CENTER_VERTICAL, BannerPosition.CENTER_HORIZONTAL } );
            }
            else if( data.Point == AdSettings.Zucks.AdZucksSettings.BannerInfo.PointType.BOTTOM_CENTER )
            {
                // 下中央
                PointMake( new BannerPosition[] { BannerPosition.BOTTOM, BannerPosition.CENTER_HORIZONTAL } );
            }

            if( data.Size == AdSettings.Zucks.AdZucksSettings.BannerInfo.SizeType.SIZE_320x50 )
            {
                this.Width  = 320.0f;
                this.Height = 50.0f;
            }
            else if( data.Size == AdSettings.Zucks.AdZucksSettings.BannerInfo.SizeType.SIZE_300x250 )
            {
                this.Width  = 300.0f;
                this.Height = 250.0f;
            }
        }

        private void PointMake( params BannerPosition[] points )
        {
            this.Position = new BannerPosition[points.Length];
            this.Position = points;
        }

        public void Show()
        {
            DebugEx.AdLog("Zucks------->" + gameObject.name + "/Show");
            ShowRelative();
        }

        public override void Hide()
        {
            DebugEx.AdLog("Zucks------->" + gameObject.name + "/Hide");
            base.Hide();
        }

        void OnDestroy()
        {
            Hide();
        }
	}
}
