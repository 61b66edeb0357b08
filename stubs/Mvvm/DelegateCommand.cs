// Stand-in for the vendor MVVM library's delegate command (Mvvm.DelegateCommand<T>):
// only the members src/ calls, plus the ICommand members every command has.
// ICommand lives in System.dll, so it loads under Mono.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm {
	public class DelegateCommand<T> : ICommand {
		readonly Action<T> execute;
		readonly Func<T, bool> canExecute;

		public DelegateCommand(Action<T> execute) : this(execute, null) {
		}
		public DelegateCommand(Action<T> execute, Func<T, bool> canExecute) {
			if(execute == null)
				throw new ArgumentNullException("execute");
			this.execute = execute;
			this.canExecute = canExecute;
		}
		public event EventHandler CanExecuteChanged;

		public bool CanExecute(T parameter) {
			return canExecute == null || canExecute(parameter);
		}
		/// <summary>
		/// Runs the action only when CanExecute allows it.
		/// </summary>
		public void Execute(T parameter) {
			if(CanExecute(parameter))
				execute(parameter);
		}
		bool ICommand.CanExecute(object parameter) {
			return CanExecute(ConvertParameter(parameter));
		}
		void ICommand.Execute(object parameter) {
			Execute(ConvertParameter(parameter));
		}
		/// <summary>
		/// Null becomes default(T); a value of another type throws InvalidCastException.
		/// </summary>
		static T ConvertParameter(object parameter) {
			if(parameter == null)
				return default(T);
			return (T)parameter;
		}
	}
}
