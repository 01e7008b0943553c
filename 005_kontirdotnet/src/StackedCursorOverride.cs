using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace kontirdotnet
{
    /// <summary>
    /// Creates a stack of  cursors, displaying on the top-element and 
    /// removing change if the using-block ends.
    /// </summary>
    public class StackedCursorOverride : IDisposable
    {
        static readonly Stack<Cursor> CursorStack;

        static StackedCursorOverride()
        {
            CursorStack = new Stack<Cursor>();
        }

        public StackedCursorOverride(Cursor cursor)
        {
            CursorStack.Push(cursor);
            Mouse.OverrideCursor = cursor;
        }

        public void Dispose()
        {
            Cursor cursor = CursorStack.Pop();
            if (CursorStack.Count == 0)
            {
                Mouse.OverrideCursor = null;
            }

            else if (CursorStack.Count > 0 && CursorStack.Peek() != cursor)
                Mouse.OverrideCursor = CursorStack.Peek();
        }
    }
}
