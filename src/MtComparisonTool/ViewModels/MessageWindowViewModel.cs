/*
 * Holds the type and text of one message for a MessageWindow; OkCommand raises OnConfirm, which
 * the code that opens the window uses to close it.
 */
using System;
using System.Windows.Input;

namespace MtComparisonTool.ViewModels
{
    public class MessageWindowViewModel
    {
        public MessageWindowViewModel(string type, string message)
        {
            Type = type;
            Message = message;
            OkCommand = new RelayCommand(() => OnConfirm?.Invoke());
        }

        public event Action OnConfirm;

        // "error", "warning" or "info": the window's title
        public string Type { get; }
        public string Message { get; }
        public ICommand OkCommand { get; }
    }
}
