using System.Collections.Generic;

namespace CommonLib.util.undo
{
    /// <summary>
    /// Команда редактора, которую можно отменить.
    /// </summary>
    public interface ICommand
    {
        void run();
        void undo();
    }

    /// <summary>
    /// Стек выполненных команд для отмены.
    /// </summary>
    public class CommandHistory
    {
        readonly Stack<ICommand> stack = new Stack<ICommand>();

        public bool canUndo { get { return stack.Count > 0; } }

        public void PushCommand(ICommand c)
        {
            stack.Push(c);
        }

        public ICommand PopCommand()
        {
            return stack.Pop();
        }
    }
}
