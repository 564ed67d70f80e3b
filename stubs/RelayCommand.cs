// Stand-in for the UI library's RelayCommand: an ICommand that always can execute and runs its action.
using System;
using System.Windows.Input;

namespace Lleap.Ui.Base.Tools
{
	public class RelayCommand : ICommand
	{
		private readonly Action<object> execute;

		public RelayCommand(Action<object> execute)
		{
			this.execute = execute;
		}

		public event EventHandler CanExecuteChanged
		{
			add { }
			remove { }
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			execute(parameter);
		}
	}
}
