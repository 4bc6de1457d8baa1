/*
 * Base for direct table commands, keeping the refresh flags a caller reads after Execute and an
 * optional result message. The flags live in one RefreshFlags value; the three bool properties
 * each read one bit of it, and RefreshFlags exposes or replaces the whole set.
 */
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Constant;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Interface;
using FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Shared;

namespace FileWrangler.WPFGUI.WindowView.TableEditor.Actions.Direct.Shared
{
    public abstract class CmdActionBase : ICommandAction
    {
        public CmdActionBase()
        {
            this.ResultMessage = null;
        }

        public bool StructureChange
        {
            // A flag must be raised before any ActionCapture is built from this command, since
            // that capture copies RefreshFlags in its constructor.
            get { return _refreshFlags.HasFlag(RefreshFlags.StructureChange); }

            protected set { _refreshFlags |= RefreshFlags.StructureChange; }
        }

        public bool RefreshClipboard
        {
            get { return _refreshFlags.HasFlag(RefreshFlags.RefreshClipboard); }

            protected set { _refreshFlags |= RefreshFlags.RefreshClipboard; }
        }

        public bool RefreshConfiguration
        {
            get { return _refreshFlags.HasFlag(RefreshFlags.RefreshConfiguration); }

            protected set { _refreshFlags |= RefreshFlags.RefreshConfiguration; }
        }

        public RefreshFlags RefreshFlags
        {
            get
            {
                return _refreshFlags;
            }

            protected set
            {
                _refreshFlags = value;
            }
        }

        public string ResultMessage
        {
            get;
            protected set;
        }

        /// <summary>
        /// Returns an undo capture for the change made, or null when nothing undoable happened.
        /// </summary>
        public abstract ActionCapture Execute(ActionContext context, object objParams);

        private RefreshFlags _refreshFlags;
    }
}
