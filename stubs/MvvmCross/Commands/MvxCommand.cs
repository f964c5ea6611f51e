// Stand-in for MvvmCross 6 (not served here): commands that run their action when executed.
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Base;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
    }

    /// <summary>Commands here are always executable; no caller passes a canExecute.</summary>
    public abstract class MvxCommandBase : IMvxCommand
    {
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public abstract void Execute(object parameter);
    }

    public class MvxCommand : MvxCommandBase
    {
        readonly Action _execute;

        public MvxCommand(Action execute) => _execute = execute ?? throw new ArgumentNullException(nameof(execute));

        public override void Execute(object parameter) => _execute();
    }

    public class MvxCommand<T> : MvxCommandBase
    {
        readonly Action<T> _execute;

        public MvxCommand(Action<T> execute) => _execute = execute ?? throw new ArgumentNullException(nameof(execute));

        /// <summary>A null parameter becomes default(T).</summary>
        public override void Execute(object parameter) => _execute(parameter == null ? default : (T)parameter);
    }

    public class MvxAsyncCommand : MvxCommandBase
    {
        readonly Func<Task> _execute;

        public MvxAsyncCommand(Func<Task> execute) => _execute = execute ?? throw new ArgumentNullException(nameof(execute));

        /// <summary>Starts the action without waiting; a failure is logged, as nobody can await it.</summary>
        public override void Execute(object parameter)
            => ExecuteAsync(parameter).ContinueWith(t => MvxImmediateDispatch.LogMasked(t.Exception.GetBaseException()),
                                                    TaskContinuationOptions.OnlyOnFaulted);

        /// <summary>Runs the action and completes when it does, for a caller that wants to wait.</summary>
        public async Task ExecuteAsync(object parameter = null) => await _execute();
    }
}
