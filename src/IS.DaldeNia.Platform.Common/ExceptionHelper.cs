using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

namespace IS.DaldeNia.Platform.Common
{
    /// <summary>
    /// Текст исключений
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// Сообщения исключения и всех вложенных в него, по строке на каждое
        /// </summary>
        public static string GetFullMessage(this Exception exception)
        {
            var message = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
                message.AppendLine(current.Message);
            return message.ToString().TrimEnd();
        }

        /// <summary>
        /// Имя вызвавшего метода
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethodName()
        {
            return new StackFrame(1).GetMethod().Name;
        }
    }
}
