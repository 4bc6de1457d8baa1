/*
 * View-model contract that also raises property-change notifications and exposes a RenamingRules
 * set through a getter only, so this interface allows reading the set but not replacing it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using FileWrangler.Engine.RenameRules;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.WPFGUI.WindowView.TableEditor.Model;

using WelmeLio.Core.MVVM.EntityRelationship.Interface;


namespace FileWrangler.WPFGUI.RenameRulesEditor.Interface
{
    public interface ICleanerContainer : IViewModel, INotifyPropertyChanged
    {
        RenamingRules RuleSet { get; }
    }
}
