// Stand-in for the vendor MVVM library's bindable base (Mvvm.BindableBase): only the members src/ calls.
// A plain INotifyPropertyChanged implementation; it holds no WPF types, so it loads under Mono.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace DevExpress.Mvvm {
	public abstract class BindableBase : INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName) {
			PropertyChangedEventHandler handler = PropertyChanged;
			if(handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// Raises PropertyChanged for the property the expression reads, e.g. () => PointColor.
		/// </summary>
		protected void RaisePropertyChanged<T>(Expression<Func<T>> expression) {
			RaisePropertyChanged(GetPropertyName(expression));
		}
		static string GetPropertyName(LambdaExpression expression) {
			if(expression == null)
				throw new ArgumentNullException("expression");
			Expression body = expression.Body;
			UnaryExpression unary = body as UnaryExpression;
			if(unary != null && unary.NodeType == ExpressionType.Convert)
				body = unary.Operand;
			MemberExpression member = body as MemberExpression;
			if(member == null)
				throw new ArgumentException("The expression must read a property, such as () => Property.", "expression");
			return member.Member.Name;
		}
	}
}
