/*
 * Describes one menu entry: its action type, icon and colours, and a bindable command that reports
 * the entry's type to a weakly held callback.
 */
using System.Windows.Input;
using MvvmCross.Commands;
using System.Drawing;

namespace Joker.PawMenu
{
    public class PawMenuItem
    {
        System.WeakReference<IPawMenuCallback> m_PawMenuCallback;

        /// <summary>
        /// Returns null once the callback object has been collected.
        /// </summary>
        public IPawMenuCallback PawMenuCallback
        {
            get
            {
                IPawMenuCallback Callback;
                if (m_PawMenuCallback.TryGetTarget(out Callback))
                    return Callback;
                else
                    return null;
            }
            private set
            {
                m_PawMenuCallback = new System.WeakReference<IPawMenuCallback>(value);
            }
        }

        public PawMenuType Type { get; set; }

        public PawMenuIcon Icon { get; set; }

        public Color ForegroundColor { get; set; }

        public Color BackgroundColor { get; set; }

        ICommand m_ItemClickedCommand;
        public ICommand ItemClickedCommand {
            get
            {
                m_ItemClickedCommand = m_ItemClickedCommand ?? new MvxCommand(() =>
                {
                    // Reads Type when the command executes, so a later change to Type is what gets
                    // reported.
                    PawMenuCallback.OnPawItemClicked(Type);
                });
                return m_ItemClickedCommand;
            }
        }

        public PawMenuItem(IPawMenuCallback pawMenuCallback)
        {
            PawMenuCallback = pawMenuCallback;
        }
    }
}
