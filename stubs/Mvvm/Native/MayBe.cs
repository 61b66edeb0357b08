// Stand-in for the vendor MVVM library's null-propagating helpers (Mvvm.Native: MayBe with Do/With/Return/If,
// ForEach over sequences): only the members src/ calls.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm.Native {
	public static class MayBe {
		/// <summary>
		/// Runs the action when the input is not null; returns the input either way.
		/// </summary>
		public static TI Do<TI>(this TI input, Action<TI> action) where TI : class {
			if(input != null)
				action(input);
			return input;
		}
		/// <summary>
		/// The evaluator's result, or null when the input is null.
		/// </summary>
		public static TR With<TI, TR>(this TI input, Func<TI, TR> evaluator) where TI : class where TR : class {
			return input != null ? evaluator(input) : null;
		}
		/// <summary>
		/// The evaluator's result, or the failure result when the input is null.
		/// </summary>
		public static TR Return<TI, TR>(this TI input, Func<TI, TR> evaluator, Func<TR> failure) where TI : class {
			if(input != null)
				return evaluator(input);
			return failure != null ? failure() : default(TR);
		}
		/// <summary>
		/// The input when it is not null and passes the check; otherwise null.
		/// </summary>
		public static TI If<TI>(this TI input, Func<TI, bool> evaluator) where TI : class {
			return input != null && evaluator(input) ? input : null;
		}
	}
	public static class EnumerableExtensions {
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
			if(source == null)
				throw new ArgumentNullException("source");
			foreach(T item in source)
				action(item);
		}
	}
}
