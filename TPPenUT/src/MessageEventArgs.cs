/*
 * Carries one value of type T with an event; Message is set once in the constructor and cannot be
 * changed from outside.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO.IsolatedStorage;

namespace TPPenUT
{
    public sealed class MessageEventArgs<T> : EventArgs
    {
        public MessageEventArgs(T message)
        {
            Message = message;
        }

        public T Message { get; private set; }
    }
}
