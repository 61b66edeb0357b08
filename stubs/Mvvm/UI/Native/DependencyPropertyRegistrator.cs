// Stand-in for the vendor MVVM library's dependency property registration helper
// (Mvvm.UI.Native.DependencyPropertyRegistrator<T>): only the forms src/ calls.
// DependencyObject, DependencyProperty and PropertyMetadata come from WindowsBase.
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace DevExpress.Mvvm.UI.Native {
	public class DependencyPropertyRegistrator<T> where T : DependencyObject {
		DependencyPropertyRegistrator() {
		}
		public static DependencyPropertyRegistrator<T> New() {
			return new DependencyPropertyRegistrator<T>();
		}
		/// <summary>
		/// Registers a dependency property of T named after the property the expression reads,
		/// e.g. x => x.Dashboard registers "Dashboard". The callback gets the owner and the old and
		/// new values whenever the value changes.
		/// </summary>
		public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField, TProperty defaultValue, Action<T, TProperty, TProperty> changedCallback) {
			PropertyChangedCallback callback = null;
			if(changedCallback != null)
				callback = (d, e) => changedCallback((T)d, (TProperty)e.OldValue, (TProperty)e.NewValue);
			propertyField = DependencyProperty.Register(GetPropertyName(property), typeof(TProperty), typeof(T), new PropertyMetadata(defaultValue, callback));
			return this;
		}
		static string GetPropertyName<TProperty>(Expression<Func<T, TProperty>> property) {
			if(property == null)
				throw new ArgumentNullException("property");
			Expression body = property.Body;
			UnaryExpression unary = body as UnaryExpression;
			if(unary != null && unary.NodeType == ExpressionType.Convert)
				body = unary.Operand;
			MemberExpression member = body as MemberExpression;
			if(member == null || !(member.Member is PropertyInfo))
				throw new ArgumentException("The expression must read a property, such as x => x.Property.", "property");
			return member.Member.Name;
		}
	}
}
