using System;
using System.Windows.Input;

namespace Brimeto.Ribbon.Sheeets {
	/// <summary>
	/// ICommand that always runs its action. CanExecuteChanged never stores handlers, so bound
	/// buttons stay enabled.
	/// </summary>
	internal class SimpleRelayCommand : ICommand {

		// Things we need
		private Action<object> _action;

		public SimpleRelayCommand(Action<object> action) {
			_action = action;
		}

		public bool CanExecute(object parameter) {
			// You can disable/enable the button here...
			return true;
		}

		public event EventHandler CanExecuteChanged {
			add { }
			remove { }
		}

		public void Execute(object parameter) {
			// This is where you put the code that gets executed at button press
			_action.Invoke(parameter);
		}
	}
}
