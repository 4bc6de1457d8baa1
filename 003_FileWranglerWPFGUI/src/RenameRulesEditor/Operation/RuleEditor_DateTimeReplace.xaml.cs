/*
 * Edits a date-time replace rule whose add or subtract span is shown as four separate integer
 * fields. The model keeps days, hours, minutes and seconds in its own fields. Each setter rebuilds
 * Rule.ActionTimeSpan from all four, and when the rule reports that the span changed,
 * OnRuleChanged reads the parts back and notifies all four. The read-only Enable and label
 * properties are computed from the rule's Match, MatchFormat, Action and OutputFormat.
 * OnRuleChanged therefore has to raise their names whenever those rule properties change, or the
 * bound panels keep stale values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FileWrangler.Engine.RenameRules.Constant;
using FileWrangler.Engine.RenameRules.Rules;
using FileWrangler.Engine.RenameRules.Rules.Operation;
using FileWrangler.WPFGUI.RenameRulesEditor.Interface;
using WelmeLio.Core.Text.Common;

namespace FileWrangler.WPFGUI.RenameRulesEditor.Operation
{
    public partial class RuleEditor_DateTimeReplace : IRuleEditor
    {
        public RuleEditor_DateTimeReplace()
        {
            InitializeComponent();

            this.Unloaded += this.Control_Unloaded;
        }

        public RuleEditor_DateTimeReplaceModel ViewModel => (RuleEditor_DateTimeReplaceModel)this.DataContext;

        FileWranglerule IRuleEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= this.Control_Unloaded;
        }
    }

    public class RuleEditor_DateTimeReplaceModel : RuleEditorModel_Base<Rule_DateTimeReplace>, IEditorPanelReplace
    {
        public RuleEditor_DateTimeReplaceModel(ICleanerContainer documentContainer, Rule_DateTimeReplace ruleEdit)
        : base(documentContainer, ruleEdit)
        {
            // Loads the four parts straight into the fields without notifications. Nothing is
            // bound yet, and going through the setters would write the span back to the rule.
            this.RefreshActionTime();
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        #region IEditorPanelReplace Members

        /// <summary>
        /// Starts true, so the replace panel shows until something sets it otherwise.
        /// </summary>
        private bool _showReplace = true;
        public bool ShowReplace { get { return _showReplace; } set { this.SetAndNotify(ref _showReplace, value, nameof(ShowReplace)); } }

        #endregion // IEditorPanelReplace Members

        #region Edit Members

        private int _intActionDays;
        /// <summary>
        /// The rule is written only when the value actually changed. The TimeSpan constructor
        /// normalises out-of-range parts: with 0 days, setting 25 hours gives 1.01:00:00, and if
        /// the rule reports the change, the refresh shows 1 day and 1 hour. Milliseconds in the old
        /// span are not kept. A total beyond the range of TimeSpan throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int ActionDays { get { return _intActionDays; } set { if (this.SetAndNotify(ref _intActionDays, value, nameof(ActionDays))) { Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds); } } }

        private int _intActionHours;
        public int ActionHours { get { return _intActionHours; } set { if (this.SetAndNotify(ref _intActionHours, value, nameof(ActionHours))) { Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds); } } }

        private int _intActionMinutes;
        public int ActionMinutes { get { return _intActionMinutes; } set { if (this.SetAndNotify(ref _intActionMinutes, value, nameof(ActionMinutes))) { Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds); } } }

        private int _intActionSeconds;
        public int ActionSeconds { get { return _intActionSeconds; } set { if (this.SetAndNotify(ref _intActionSeconds, value, nameof(ActionSeconds))) { Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds); } } }

        #endregion // Edit Members

        #region Public Properties

        public bool EnableMatchDate => Rule.Match == ReplaceMatchDateTime.DateTime;

        public bool EnableMatchOffset => Rule.Match == ReplaceMatchDateTime.Offset;

        public bool EnableMatchExpression => Rule.MatchFormat == MatchMethodDateTime.Manual;

        public bool EnableReplaceDate => Rule.Action == ReplaceOperationDateTime.Replace;

        public bool EnableCustomFormat => Rule.OutputFormat == FormatDateTime.Custom;

        /// <summary>
        /// Null rather than a caption when the date input does not apply.
        /// </summary>
        public string ReplaceDateLabel => this.EnableReplaceDate ? "with:" : null;

        /// <summary>
        /// Both time span actions (add and subtract) use the time value input.
        /// </summary>
        public bool EnableReplaceTime => Rule.Action == ReplaceOperationDateTime.Add || Rule.Action == ReplaceOperationDateTime.Subtract;

        public string ReplaceTimeLabel => this.EnableReplaceTime ? "value:" : null;

        public IEnumerable<ListEntry<ReplaceOperationDateTime>> ReplaceOperations => Enum<ReplaceOperationDateTime>.GetDisplayList();

        public IEnumerable<ListEntry<FormatDateTime>> Formats => Enum<FormatDateTime>.GetDisplayList();

        #endregion // Public Properties

        protected override void OnRuleChanged(string propertyName)
        {
            // Each case raises only the derived properties that are computed from that rule
            // property. Any other name goes to the base alone.
            switch (propertyName)
            {
                case nameof(Rule.Match):
                    this.RaisePropertyChanged(nameof(EnableMatchDate));
                    this.RaisePropertyChanged(nameof(EnableMatchOffset));
                    break;
                case nameof(Rule.MatchFormat):
                    this.RaisePropertyChanged(nameof(EnableMatchExpression));
                    break;
                case nameof(Rule.ActionTimeSpan):
                    // The refresh must run before the notifications so that bindings read the new
                    // parts. Components keep the sign of the span: -01:30:00 reads back as hours
                    // -1 and minutes -30.
                    this.RefreshActionTime();
                    this.NotifyActionTimeChanged();
                    break;
                case nameof(Rule.Action):
                    this.RaisePropertyChanged(nameof(EnableReplaceDate));
                    this.RaisePropertyChanged(nameof(ReplaceDateLabel));
                    this.RaisePropertyChanged(nameof(EnableReplaceTime));
                    this.RaisePropertyChanged(nameof(ReplaceTimeLabel));
                    break;
                case nameof(Rule.OutputFormat):
                    this.RaisePropertyChanged(nameof(EnableCustomFormat));
                    break;
            }

            base.OnRuleChanged(propertyName);
        }

        /// <summary>
        /// Assigns the fields directly instead of using the setters, so reading the span back never
        /// writes it to the rule again and cannot loop.
        /// </summary>
        private void RefreshActionTime()
        {
            _intActionDays = Rule.ActionTimeSpan.Days;
            _intActionHours = Rule.ActionTimeSpan.Hours;
            _intActionMinutes = Rule.ActionTimeSpan.Minutes;
            _intActionSeconds = Rule.ActionTimeSpan.Seconds;
        }

        private void NotifyActionTimeChanged()
        {
            this.RaisePropertyChanged(nameof(ActionDays));
            this.RaisePropertyChanged(nameof(ActionHours));
            this.RaisePropertyChanged(nameof(ActionMinutes));
            this.RaisePropertyChanged(nameof(ActionSeconds));
        }
    }
}
