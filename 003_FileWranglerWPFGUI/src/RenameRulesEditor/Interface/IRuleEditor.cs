/*
 * Minimal editor contract. Implementers expose one FileWranglerule through a getter only, so
 * callers can read the rule but not swap it.
 */
using FileWrangler.Engine.RenameRules;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.WPFGUI.Messages;

using WelmeLio.Core.MVVM.EntityRelationship;
using FileWrangler.WPFGUI.WindowView.TableEditor.Model;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Interface
{
    public interface IRuleEditor
    {
        FileWranglerule Rule { get; }        
    }
}
