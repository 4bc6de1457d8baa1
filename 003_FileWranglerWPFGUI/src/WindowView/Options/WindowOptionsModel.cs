/*
 * View model behind the options dialog, coordinating the current settings page, saving and
 * closing, and the change counts of an OptionsParams. Assigning Parameters opens the appearance
 * page and records the current change count as a baseline. Saving is offered only while the
 * parameters report more changes than that baseline. Page commands swap PanelItem, which closes
 * the old page and opens the new one. The window calls CanCompleteOperation and CompleteOperation
 * for its Close command, and ConfirmClose while closing, which can save, discard or cancel through
 * a confirmation message sent via the application mediator.
 */
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Areas.ContextMenus;
using WelmeLio.Core.WPFGUI.Dialogs;
using System;
using WelmeLio.Core.WPFGUI.Dialogs.File.Types.Folder;
using WelmeLio.Core.WPFGUI.Localisation.Tooltip;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection.Interface;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection.Support;

using FileWrangler.WPFGUI.WindowView.Options.Interface;
using FileWrangler.WPFGUI.WindowView.Options.Params;
using FileWrangler.WPFGUI.WindowView.Options.Pages;
using FileWrangler.WPFGUI.WindowView.Options.Pages.Shared;

using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.ApplicationCore.WPF.WEBSearch.SearchServiceTypes;
using WelmeLio.Core.Settings;

namespace FileWrangler.WPFGUI.WindowView.Options
{
    public class WindowOptionsModel : BaseWindowViewModel, ISettingsContainer
    {
        private OptionsParams _optionsParams;
        /// <summary>
        /// Baseline change count taken by SyncChangeCount when Parameters is assigned; -1 while no
        /// parameters are set.
        /// </summary>
        private int _intChangeCount;
        private OptionPageBase _objPanelModel;

        private RelayCommand _relayCmdShowAppearance;
        private RelayCommand _relayCmdShowNetwork;
        private RelayCommand _relayCmdSave;

        public WindowOptionsModel()
        {
        }

        protected override void DisposeObject()
        {
            // Clearing Parameters also sets PanelItem to null, so the open page receives
            // PageClose.
            Parameters = null;
            base.DisposeObject();
        }

        public OptionsParams Parameters
        {
            get
            {
                return _optionsParams;
            }
            set
            {
                if (false == object.Equals(_optionsParams, value))
                {
                    _ = _optionsParams;
                    _optionsParams = value;

                    if (_optionsParams != null)
                    {
                        // Each new parameter set starts on the appearance page, built with this
                        // model as its owner.
                        PanelItem = new OptionPageAppearanceModel(this);
                    }
                    else
                    {
                        PanelItem = null;
                    }

                    // Taken after PanelItem is set, so the baseline includes any changes already
                    // recorded at that point.
                    SyncChangeCount();
                }
            }
        }
        public OptionPageBase PanelItem
        {
            get
            {
                return _objPanelModel;
            }
            set
            {
                if (false == object.Equals(_objPanelModel, value))
                {
                    // The outgoing page is closed before the incoming one is opened, and listeners
                    // are notified only after both steps.
                    if (_objPanelModel != null)
                    {
                        _objPanelModel.PageClose();
                    }
                    _objPanelModel = value;
                    if (_objPanelModel != null)
                    {
                        _objPanelModel.PageOpen();
                    }
                    this.RaisePropertyChanged("PanelItem");
                }
            }
        }

        public IOptionCache ApplicationSettings
        {
            get
            {
                // Requires Parameters to be set; with none, reading this throws
                // NullReferenceException.
                return _optionsParams.ApplicationSettings;
            }
        }

        public IOptionCache UserSettings
        {
            get
            {
                return _optionsParams.UserSettings;
            }
        }

        public bool? CompleteOperation(string parameter)
        {
            switch (parameter)
            {
                case "Save":
                    Options_Save();
                    break;
            }
            // Any other parameter only closes. Returns true when a change was saved now or earlier
            // or is still pending, and false when Parameters is null.
            return _optionsParams?.TotalChangeCount > 0;
        }

        public bool CanCompleteOperation(string parameter)
        {
            switch (parameter)
            {
                case "Save":
                    // Enabled only when the caches report more changes than the baseline; a null
                    // Parameters makes the lifted comparison false.
                    return _intChangeCount < _optionsParams?.ChangeCount;
            }
            // Every other operation, including a plain close, is allowed.
            return true;
        }

        public bool ConfirmClose()
        {
            bool blnOk = true;

            // Parameters must be set here. Only changes beyond the baseline prompt; e.g. baseline
            // 2 and ChangeCount 2 closes without asking.
            if (_optionsParams.ChangeCount > _intChangeCount)
            {
                MsgActionConfirmSingle msgConfirm = new MsgActionConfirmSingle
                {
                    Name = "Confirm Close",
                    Message = "The current settings have changed. Would you like to save them?",
                    ShowCancel = true
                };

                ApplicationInstance.Current.Mediator.SendOne(this, msgConfirm);

                // Proceed saves. Otherwise the close goes ahead unless the user cancelled, so
                // declining discards the edits.
                if (msgConfirm.Proceed == true)
                {
                    Options_Save();
                }
                else
                {
                    blnOk = false == msgConfirm.Cancelled;
                }

                if (blnOk == true)
                {
                    // Runs after a save or a decline and empties both caches; a cancel leaves them
                    // intact so editing can continue.
                    Options_Clear();
                }
            }
            return blnOk;
        }

        #region · Commands ·

        public RelayCommand CommandShowAppearance
        {
            get
            {
                // Commands are created lazily on first read and then reused.
                return _relayCmdShowAppearance ?? (_relayCmdShowAppearance = new RelayCommand(param => ActionShowAppearance(param)));
            }
        }

        public RelayCommand CommandShowNetwork
        {
            get
            {
                return _relayCmdShowNetwork ?? (_relayCmdShowNetwork = new RelayCommand(param => ActionShowNetwork(param)));
            }
        }

        public RelayCommand CommandSave
        {
            get
            {
                // Its CanExecute applies the same test as the Save case of CanCompleteOperation.
                return _relayCmdSave ?? (_relayCmdSave = new RelayCommand(param => ActionSave(param), param => ActionCanSave(param)));
            }
        }

        #endregion

        private void ActionShowAppearance(object objParam)
        {
            // Builds a new page model on each call and hands it to PanelItem, which swaps pages
            // when it differs from the current one.
            PanelItem = new OptionPageAppearanceModel(this);
        }

        private void ActionShowNetwork(object objParam)
        {
            PanelItem = new OptionPageNetworkModel(this);
        }

        private void ActionSave(object objParam)
        {
            Options_Save();
        }

        private bool ActionCanSave(object objParam)
        {
            return _intChangeCount < _optionsParams?.ChangeCount;
        }

        private void Options_Save()
        {
            _optionsParams.Save();
        }

        private void Options_Clear()
        {
            _optionsParams.Clear();
        }

        private void SyncChangeCount()
        {
            if (_optionsParams == null)
            {
                _intChangeCount = -1;
                return;
            }
            _intChangeCount = _optionsParams.ChangeCount;
        }
    }
}
