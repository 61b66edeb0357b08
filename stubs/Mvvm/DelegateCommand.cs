// Stand-in for the vendor MVVM library's delegate commands (Mvvm.DelegateCommand, DelegateCommand<T>):
// only the members src/ calls, plus the ICommand members every command has.
// ICommand lives in System.dll, so these load under Mono.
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
		public void RaiseCanExecuteChanged() {
			EventHandler handler = CanExecuteChanged;
			if(handler != null)
				handler(this, EventArgs.Empty);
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
	public class DelegateCommand : DelegateCommand<object> {
		public DelegateCommand(Action execute) : this(execute, null) {
		}
		public DelegateCommand(Action execute, Func<bool> canExecute)
			: base(CheckExecute(execute), canExecute != null ? (Func<object, bool>)(x => canExecute()) : null) {
		}
		static Action<object> CheckExecute(Action execute) {
			if(execute == null)
				throw new ArgumentNullException("execute");
			return x => execute();
		}
	}
}
