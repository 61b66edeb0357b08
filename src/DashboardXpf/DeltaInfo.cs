/*
 * Maps a delta indicator type and its good or bad outcome to a small indicator image and to a text
 * color. DeltaColors re-exposes the default delta palette. The presenter is built from the good,
 * bad and warning colors of that palette and draws every image at a fixed 22 by 16 size. DeltaInfo
 * owns the presenter and releases it in Dispose.
 */
using System;
using System.Drawing;
using DevExpress.DashboardCommon;
using DevExpress.DashboardCommon.Viewer;

namespace DevExpress.DashboardXpf {
	public static class DeltaColors {
		public static Color ActualValueColor { get { return DefaultDeltaColors.DefaultActualValueColor; } }
		public static Color Bad { get { return DefaultDeltaColors.DefaultDeltaBadResultColor; } }
		public static Color Good { get { return DefaultDeltaColors.DefaultDeltaGoodResultColor; } }
		public static Color Neutral { get { return DefaultDeltaColors.DefaultDeltaNeutralResultColor; } }
		public static Color Warning { get { return DefaultDeltaColors.DefaultDeltaWarningResultColor; } }
	}

	public class DeltaInfo : IDisposable {
		public const int ImageWidth = 22;
		public const int ImageHeight = 16;

		IndicatorPresenter presenter = new IndicatorPresenter(DeltaColors.Good, DeltaColors.Bad, DeltaColors.Warning);

		public Image GetImage(IndicatorType? indicatorType, bool deltaIsGood) {
			// Null and None both produce no image, so callers must accept a null result.
			if(indicatorType == null || indicatorType == IndicatorType.None)
				return null;
			else
				return presenter.GetImage(new Size(ImageWidth, ImageHeight), indicatorType.Value, deltaIsGood);
		}

		public Color GetTextColor(IndicatorType? indicatorType, bool deltaIsGood, bool ignoreDeltaColor) {
			// Order decides the result: a null type or ignoreDeltaColor wins first, then None
			// gives neutral and Warning gives warning, and only after that does deltaIsGood choose
			// good or bad. Example: Warning with deltaIsGood false still returns the warning
			// color.
			if(indicatorType == null || ignoreDeltaColor)
				return DeltaColors.ActualValueColor;
			if(indicatorType == IndicatorType.None)
				return DeltaColors.Neutral;
			if(indicatorType == IndicatorType.Warning)
				return DeltaColors.Warning;
			if(!deltaIsGood)
				return DeltaColors.Bad;
			return DeltaColors.Good;
		}

		public void Dispose() {
			Dispose(true);
		}
		/// <summary>
		/// When disposing is true, it disposes the presenter and drops the reference to it.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if(disposing) {
				presenter.Dispose();
				presenter = null;
			}
		}
	}
}
