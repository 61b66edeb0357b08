// Stand-in for the vendor MVVM library's POCO view-model factory and helpers (Mvvm.POCO.ViewModelSource,
// parent view model extensions): only the members src/ calls. Create returns an instance of a type
// generated from T with Castle DynamicProxy (the Castle.Core package). The generated type stores a new
// value of each public virtual property with a public or protected setter, calls On<Name>Changed(oldValue)
// or On<Name>Changed() when T declares one, and raises PropertyChanged for the property and for the
// properties whose [DependsOnProperties] name it; a virtual get-only property of an interface type, on a
// T that supports services, returns that service. Nothing else (commands, On<Name>Changing) is generated.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Castle.DynamicProxy;
using DevExpress.Mvvm.DataAnnotations;

namespace DevExpress.Mvvm.POCO {
	public static class ViewModelSource {
		static readonly ProxyGenerator generator = new ProxyGenerator();
		static readonly ProxyGenerationOptions options = new ProxyGenerationOptions(new POCOGenerationHook());

		public static T Create<T>() where T : class, new() {
			return (T)CreateProxy(typeof(T), new object[0]);
		}
		/// <summary>
		/// Builds the generated type from the construction expression, e.g. () => new X(a, b) { P = c }:
		/// the constructor's arguments first, then the member bindings, set on the new instance.
		/// </summary>
		public static T Create<T>(Expression<Func<T>> constructorExpression) where T : class {
			if(constructorExpression == null)
				throw new ArgumentNullException("constructorExpression");
			MemberInitExpression init = constructorExpression.Body as MemberInitExpression;
			NewExpression newExpression = init != null ? init.NewExpression : constructorExpression.Body as NewExpression;
			if(newExpression == null)
				throw new ArgumentException("The expression must create the view model, such as () => new X(a) { P = b }.", "constructorExpression");
			object[] arguments = newExpression.Arguments.Select(Evaluate).ToArray();
			object viewModel = CreateProxy(newExpression.Type, arguments);
			if(init != null) {
				foreach(MemberBinding binding in init.Bindings) {
					MemberAssignment assignment = binding as MemberAssignment;
					if(assignment == null)
						throw new ArgumentException("Only member assignments are supported in the construction expression.", "constructorExpression");
					object value = Evaluate(assignment.Expression);
					PropertyInfo property = assignment.Member as PropertyInfo;
					if(property != null)
						property.SetValue(viewModel, value);
					else
						((FieldInfo)assignment.Member).SetValue(viewModel, value);
				}
			}
			return (T)viewModel;
		}
		static object Evaluate(Expression expression) {
			return Expression.Lambda<Func<object>>(Expression.Convert(expression, typeof(object))).Compile()();
		}
		static object CreateProxy(Type type, object[] arguments) {
			Type[] interfaces = typeof(INotifyPropertyChanged).IsAssignableFrom(type) ? Type.EmptyTypes : new[] { typeof(INotifyPropertyChanged) };
			return generator.CreateClassProxy(type, interfaces, options, arguments, new POCOInterceptor());
		}

		static bool IsPropertyChangedAccessor(MethodInfo method) {
			return method.DeclaringType == typeof(INotifyPropertyChanged);
		}
		static readonly ConcurrentDictionary<MethodInfo, PropertyInfo> accessorProperties = new ConcurrentDictionary<MethodInfo, PropertyInfo>();
		/// <summary>
		/// The property whose getter or setter the method is; null for another method. Kept per
		/// method, as every intercepted call asks.
		/// </summary>
		static PropertyInfo FindProperty(MethodInfo method) {
			return accessorProperties.GetOrAdd(method, m => m.DeclaringType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(p => IsSameMethod(p.GetSetMethod(true), m) || IsSameMethod(p.GetGetMethod(true), m)));
		}
		/// <summary>
		/// Whether two accessors are the same method, whatever type each was reflected from (the proxy
		/// generator reflects inherited accessors from the created class, GetProperties from the base).
		/// </summary>
		static bool IsSameMethod(MethodInfo accessor, MethodInfo method) {
			return accessor != null && accessor.MethodHandle == method.MethodHandle;
		}
		static bool IsBindableSetter(PropertyInfo property, MethodInfo method) {
			MethodInfo getter = property.GetGetMethod(true);
			return IsSameMethod(property.GetSetMethod(true), method) && getter != null && getter.IsPublic && (method.IsPublic || method.IsFamily || method.IsFamilyOrAssembly);
		}
		static bool IsServiceGetter(Type type, PropertyInfo property, MethodInfo method) {
			return IsSameMethod(property.GetGetMethod(true), method) && property.GetSetMethod(true) == null && property.PropertyType.IsInterface
				&& typeof(ISupportServices).IsAssignableFrom(type);
		}

		sealed class POCOGenerationHook : IProxyGenerationHook {
			public bool ShouldInterceptMethod(Type type, MethodInfo methodInfo) {
				if(!methodInfo.IsSpecialName)
					return false;
				if(IsPropertyChangedAccessor(methodInfo))
					return true;
				PropertyInfo property = FindProperty(methodInfo);
				return property != null && (IsBindableSetter(property, methodInfo) || IsServiceGetter(type, property, methodInfo));
			}
			public void NonProxyableMemberNotification(Type type, MemberInfo memberInfo) {
			}
			public void MethodsInspected() {
			}
			public override bool Equals(object obj) {
				return obj is POCOGenerationHook;
			}
			public override int GetHashCode() {
				return typeof(POCOGenerationHook).GetHashCode();
			}
		}

		/// <summary>
		/// What the generated type does for one property of a view model type: the change hook that T
		/// declares, and the properties that depend on it.
		/// </summary>
		sealed class PropertyBehavior {
			static readonly ConcurrentDictionary<Tuple<Type, PropertyInfo>, PropertyBehavior> cache = new ConcurrentDictionary<Tuple<Type, PropertyInfo>, PropertyBehavior>();

			public static PropertyBehavior Get(Type type, PropertyInfo property) {
				return cache.GetOrAdd(Tuple.Create(type, property), key => new PropertyBehavior(key.Item1, key.Item2));
			}

			public MethodInfo ChangedMethod { get; }
			public string[] DependentProperties { get; }

			PropertyBehavior(Type type, PropertyInfo property) {
				string changedName = "On" + property.Name + "Changed";
				for(Type current = type; current != null && ChangedMethod == null; current = current.BaseType) {
					MethodInfo[] methods = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == changedName).ToArray();
					ChangedMethod = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(property.PropertyType))
						?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
				}
				DependentProperties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(p => p.GetCustomAttributes(typeof(DependsOnPropertiesAttribute), true).Cast<DependsOnPropertiesAttribute>()
						.Any(a => a.Properties.Contains(property.Name)))
					.Select(p => p.Name).Distinct().ToArray();
			}
		}

		sealed class POCOInterceptor : IInterceptor {
			PropertyChangedEventHandler propertyChanged;

			public void Intercept(IInvocation invocation) {
				MethodInfo method = invocation.Method;
				if(IsPropertyChangedAccessor(method)) {
					PropertyChangedEventHandler handler = (PropertyChangedEventHandler)invocation.Arguments[0];
					propertyChanged = method.Name.StartsWith("add_") ? propertyChanged + handler : propertyChanged - handler;
					return;
				}
				Type type = invocation.Proxy.GetType().BaseType;
				PropertyInfo property = FindProperty(method);
				if(IsServiceGetter(type, property, method)) {
					IServiceContainer container = ((ISupportServices)invocation.Proxy).ServiceContainer;
					invocation.ReturnValue = typeof(IServiceContainer).GetMethod("GetService").MakeGenericMethod(property.PropertyType).Invoke(container, null);
					return;
				}
				object oldValue = property.GetValue(invocation.Proxy);
				if(Equals(oldValue, invocation.Arguments[0]))
					return;
				invocation.Proceed();
				PropertyBehavior behavior = PropertyBehavior.Get(type, property);
				if(behavior.ChangedMethod != null) {
					try {
						behavior.ChangedMethod.Invoke(invocation.Proxy, behavior.ChangedMethod.GetParameters().Length == 1 ? new[] { oldValue } : null);
					} catch(TargetInvocationException e) {
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
				RaisePropertyChanged(invocation.Proxy, property.Name);
				foreach(string dependent in behavior.DependentProperties)
					RaisePropertyChanged(invocation.Proxy, dependent);
			}
			void RaisePropertyChanged(object viewModel, string propertyName) {
				BindableBase bindable = viewModel as BindableBase;
				if(bindable != null) {
					raiseMethod.Invoke(bindable, new object[] { propertyName });
					return;
				}
				PropertyChangedEventHandler handler = propertyChanged;
				if(handler != null)
					handler(viewModel, new PropertyChangedEventArgs(propertyName));
			}
			static readonly MethodInfo raiseMethod = typeof(BindableBase).GetMethod("RaisePropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
		}
	}
	public static class POCOViewModelExtensions {
		public static void SetParentViewModel(this ISupportParentViewModel viewModel, object parentViewModel) {
			if(viewModel == null)
				throw new ArgumentNullException("viewModel");
			viewModel.ParentViewModel = parentViewModel;
		}
		/// <summary>
		/// The parent view model as T; null when there is none or it is not a T.
		/// </summary>
		public static T GetParentViewModel<T>(this ISupportParentViewModel viewModel) where T : class {
			if(viewModel == null)
				throw new ArgumentNullException("viewModel");
			return viewModel.ParentViewModel as T;
		}
	}
}
