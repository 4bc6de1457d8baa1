using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    using System;
    using Interface;
    using Engine.RenameRules.Constant;
    using Engine.RenameRules.Rules.Operation;
    using Engine.RenameRules.Rules.Operation.Model;
    using Model;
    using System.Windows.Threading;
    using Helper;
    using WindowView.TableEditor;
    using WindowView.TableEditor.Exchange.Configuration;
    using WindowView.TableEditor.Params;

    /// <summary>
    /// the view model that drives the lookup replace rule editor.
    /// </summary>
    public class RuleEditor_LookupReplaceModel : RuleEditorModel_Base<Rule_TextReplaceBulk>
    {
        #region constructors

        /// <summary>initializes a new instance of the <see cref="RuleEditor_LookupReplaceModel"/> class.</summary>
        /// <param name="documentContainer">the document container managing the document/rules</param>
        /// <param name="ruleEdit">the rule that is to be edited</param>
        public RuleEditor_LookupReplaceModel(ICleanerContainer documentContainer, Rule_TextReplaceBulk ruleEdit) : base(documentContainer, ruleEdit)
        {
            // The key and value names are matched by the grid binding, so renaming them breaks the
            // columns.
            this._lookupItemGridModel = new LookupItemGridModel() { KeyName = "Find", ValueName = "Replace" }; //Name should not be modified - used in binding

            // perform initial launch - but delay until the ui has rendered.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)_List_AfterChange);
        }

        #endregion

        #region ViewModel related
       
        /// <summary>Dispose the object.</summary>
        protected override void DisposeObject()
        {
            // ensure list is cleared - because ref is hard held by grid view
            _lookupItemGridModel.DataSource = null;

            // The grid's data source is detached before base disposal so the grid view no longer
            // holds the rule's lookup list.
            base.DisposeObject();
        }

        #endregion

        #region view data binding

        /// <summary>get the data source for the text grid.</summary>
        public LookupItemGridModel ViewGrid => _lookupItemGridModel;

        /// <summary>search options available for selection.</summary>
        public IEnumerable<ListEntry<SearchOptions>> SearchOptions
        {
            // The options list comes from the enum's display list and is rebuilt on each read.
            get { return Enum<SearchOptions>.GetDisplayList(); }
        }

        /// <summary>
        /// get command executed to edit the lookup table.
        /// </summary>
        public ICommand CommandEditItems
        {
            get
            {
                // The command is created lazily once and then reused, so every binding shares one
                // instance.
                if (_cmdEditItems == null)
                    _cmdEditItems = new RelayCommand(ActionEditItems, CanEditItems);
                return _cmdEditItems;
            }
        }

        /// <summary>
        /// get command executed to clear the lookup table.
        /// </summary>
        public ICommand CommandClearItems
        {
            get
            {
                // The command is created lazily once; its enabled state follows CanClearItems.
                if (_cmdClearItems == null)
                    _cmdClearItems = new RelayCommand(ActionClearItems, CanClearItems);
                return _cmdClearItems;
            }
        }

        /// <summary>
        /// perform the edit table action
        /// </summary>
        /// <param name="objParam">the parameter - not used.</param>
        private void ActionEditItems(object objParam)
        {

            // The lookup items are copied into a disposable table with Find and Replace columns,
            // and the table is disposed once the editor call returns.
            using (var table = LookupItemHelper.ToTable(Rule.LookupItems, "Find", "Replace"))
            {

                var importParameters = new TableEditorParams
                {
                    TableName = "Fill Lookup Data",
                    DataSource = table,
                    Configuration = new ConfigurationCSV(), // CSV is good for lookups, replacets etc.
                    SaveFunction = _SaveTable, // callback to save the result to provided operation
                };

                // The editor writes changes back only through the save callback, which replaces
                // the rule's whole lookup collection.
                ViewManager.ShowViewInline<WindowTableEditorModel>(null,
                        re => { re.Parameters = importParameters; });

            }
        }

        /// <summary>called when the table editor needs to save it's data </summary>
        /// <param name="tableSource">the table that is needing to be saved.</param>
        private bool _SaveTable(IReportSource tableSource)
        {
            // Assigning a new collection, rather than editing the existing one, raises the rule
            // change that rebinds the grid in OnRuleChanged.
            Rule.LookupItems = LookupItemHelper.FromTable(tableSource);
            return true;
        }

        /// <summary>
        /// determine if the command is valid.
        /// </summary>
        /// <param name="objParam">the parameter - not used.</param>
        private bool CanEditItems(object objParam)
        {
            // Editing is always allowed, including when the table is empty.
            return true;
        }

        /// <summary>
        /// clear the lookup table - IEnumerable does not have support for preforming
        /// this action - hence must manually create a list.
        /// </summary>
        /// <param name="objParam">the parameter - not used.</param>
        private void ActionClearItems(object objParam)
        {
            // Clearing assigns a fresh empty collection, so the change notification fires and the
            // grid rebinds to it.
            if (Rule == null) return;
            Rule.LookupItems = new LookupEntryCollection();
           
        }

        /// <summary>
        /// determine if the command is valid.
        /// </summary>
        /// <param name="objParam">the parameter - not used.</param>
        private bool CanClearItems(object objParam)
        {
            // With no rule or no list, clearing is disabled; an empty list also disables it.
            if (Rule?.LookupItems == null)
                return false;
            return Rule.LookupItems.Count > 0;
        }

        /// <summary>called when rule is changing.</summary>
        /// <param name="propertyName">the name of the changing property.</param>
        protected override void OnRuleChanged(string propertyName)
        {
            // Only a replacement of the whole collection rebinds the grid; edits inside the same
            // collection raise nothing here.
            if(propertyName == nameof(Rule_TextReplaceBulk.LookupItems))
                _List_AfterChange();

            base.OnRuleChanged(propertyName);
        }

        /// <summary>called when the lookup list changes.</summary>
        private void _List_AfterChange()
        {
            // With no rule there is nothing to bind, and the grid keeps its previous source.
            if (Rule == null) return;

            // set datasource
            _lookupItemGridModel.DataSource = Rule.LookupItems;
            // Columns are resized after each rebind, with headers included, so new content fits.
            _lookupItemGridModel.AutoSizeColumns(includeHeader:true);
        }

        #endregion

        #region fields

        private readonly LookupItemGridModel _lookupItemGridModel;
        private RelayCommand _cmdEditItems;
        private RelayCommand _cmdClearItems;


        #endregion
    }
}
