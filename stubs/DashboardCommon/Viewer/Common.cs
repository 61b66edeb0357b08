// Stand-in for the vendor core's viewer helpers (DashboardCommon.Viewer): the default palette,
// typed-list columns read through delegates, and the range filter's interval value. Only the
// members src/ calls plus what the other viewer stand-ins share.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DataAccess.Native.Data;

namespace DevExpress.DashboardCommon.Viewer {
	/// <summary>
	/// The colors given to series, arguments and tiles by their position.
	/// </summary>
	static class ViewerPalette {
		static readonly Color[] Colors = {
			Color.FromArgb(95, 139, 149), Color.FromArgb(186, 77, 81), Color.FromArgb(175, 138, 83),
			Color.FromArgb(149, 95, 113), Color.FromArgb(133, 150, 102), Color.FromArgb(126, 104, 143),
			Color.FromArgb(74, 116, 170), Color.FromArgb(206, 123, 82), Color.FromArgb(104, 160, 154),
			Color.FromArgb(160, 103, 153), Color.FromArgb(147, 140, 86), Color.FromArgb(90, 112, 128)
		};
		public static Color GetColor(int index) {
			return index < 0 ? Color.Empty : Colors[index % Colors.Length];
		}
		/// <summary>
		/// The color at the position in the custom palette the data service kept for the data
		/// (the viewer's CustomPalette), or in the default colors without one.
		/// </summary>
		public static Color GetColor(MultiDimensionalData data, int index) {
			return GetColor(DevExpress.DashboardCommon.Native.ItemPalettes.Get(data), index);
		}
		/// <summary>
		/// The color at the position in the palette, or in the default colors without one.
		/// </summary>
		public static Color GetColor(IList<Color> palette, int index) {
			if(palette == null)
				return GetColor(index);
			return index < 0 ? Color.Empty : palette[index % palette.Count];
		}
	}

	/// <summary>
	/// A column whose value for a row is computed by a delegate.
	/// </summary>
	class DelegatePropertyDescriptor : ReadOnlyPropertyDescriptor {
		readonly Type propertyType;
		readonly Func<object, object> getValue;
		public DelegatePropertyDescriptor(string name, Type propertyType, Func<object, object> getValue) : base(name) {
			this.propertyType = propertyType;
			this.getValue = getValue;
		}
		public override Type PropertyType { get { return propertyType; } }
		public override object GetValue(object component) {
			return getValue(component);
		}
	}

	/// <summary>
	/// A read-only typed list over a fixed list of row objects whose columns are added by name.
	/// </summary>
	public abstract class MultiDimensionalDataSourceBase : ReadOnlyTypedList {
		readonly IList<object> rows;
		readonly TypedListProperties properties = new TypedListProperties();
		protected MultiDimensionalDataSourceBase(IEnumerable<object> rows) {
			this.rows = rows.ToList();
		}
		public override TypedListProperties Properties { get { return properties; } }
		public override int Count { get { return rows.Count; } }
		public override object this[int index] { get { return rows[index]; } }
		internal void AddColumn(string name, Type type, Func<object, object> getValue) {
			if(name != null && properties.Find(name, false) == null)
				properties.Add(new DelegatePropertyDescriptor(name, type, getValue));
		}
		internal static string GetText(MeasureValue value) {
			return value == null ? null : value.DisplayText;
		}
		internal static double ToDouble(object value) {
			if(value == null || value is DBNull || DashboardSpecialValues.IsNullValue(value))
				return 0;
			try {
				return Convert.ToDouble(value);
			}
			catch(InvalidCastException) {
				return 0;
			}
			catch(FormatException) {
				return 0;
			}
		}
	}

	/// <summary>
	/// A position of the range filter's scale: the interval [Left, Right] of argument values and
	/// its place on the normalized 0..1 scale.
	/// </summary>
	public class IntervalValue {
		public IntervalValue(object left, object right, double normalizedValue, string displayText) {
			Left = left;
			Right = right;
			NormalizedValue = normalizedValue;
			DisplayText = displayText;
		}
		public object Left { get; private set; }
		public object Right { get; private set; }
		public double NormalizedValue { get; private set; }
		public string DisplayText { get; private set; }
		public override string ToString() {
			return DisplayText ?? string.Format("{0} - {1}", Left, Right);
		}
	}
}
