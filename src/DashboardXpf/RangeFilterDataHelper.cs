using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon.ViewerData;
using DevExpress.DashboardXpf.DataProxies;

namespace DevExpress.DashboardXpf {
	/// <summary>
	/// Reads the range filter's arguments (the "Argument" axis) out of the multidimensional data.
	/// Both methods take the same arguments in the same order, so the full-scale values of
	/// CreateScaleData are the first and last arguments of the scale CreateRangeData builds.
	/// </summary>
	public static class RangeFilterDataHelper {
		const string ArgumentAxisName = "Argument";
		/// <summary>
		/// Qualitative and ordered discrete arguments, and arguments that are not all numbers or
		/// all dates, are placed as discrete steps; the others by value.
		/// </summary>
		public static RangeControlClientData CreateRangeData(MultiDimensionalData data, RangeFilterDashboardItemViewModel viewModel, IRangeFilterFormatter formatter) {
			IList<object> arguments = GetArguments(data);
			bool isDiscrete = viewModel.Argument.Type == ChartArgumentType.Qualitative || viewModel.Argument.IsOrderedDiscrete || !IsOrderable(arguments);
			return new RangeControlClientData(arguments, isDiscrete, formatter);
		}
		/// <summary>
		/// The first and last arguments, or nulls when there are none.
		/// </summary>
		public static RangeClientScaleData CreateScaleData(MultiDimensionalData data) {
			IList<object> arguments = GetArguments(data);
			return new RangeClientScaleData(arguments.FirstOrDefault(), arguments.LastOrDefault());
		}
		internal static bool IsNumeric(object value) {
			TypeCode code = value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
		/// <summary>
		/// The distinct non-empty argument values: ascending when all are numbers or all are
		/// dates, otherwise in axis order.
		/// </summary>
		static IList<object> GetArguments(MultiDimensionalData data) {
			List<object> arguments = data.GetAxisPoints(ArgumentAxisName).Select(point => point.UniqueValue).Where(value => value != null && !(value is DBNull)).Distinct().ToList();
			if(arguments.All(IsNumeric))
				return arguments.OrderBy(value => Convert.ToDouble(value)).ToList();
			if(arguments.All(value => value is DateTime))
				return arguments.OrderBy(value => (DateTime)value).ToList();
			return arguments;
		}
		static bool IsOrderable(IList<object> arguments) {
			return arguments.All(IsNumeric) || arguments.All(value => value is DateTime);
		}
	}
	/// <summary>
	/// The values at the two ends of a range filter's full scale.
	/// </summary>
	public class RangeClientScaleData {
		public RangeClientScaleData(object startValue, object endValue) {
			StartValue = startValue;
			EndValue = endValue;
		}
		public object StartValue { get; private set; }
		public object EndValue { get; private set; }
	}
}
